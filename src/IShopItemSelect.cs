/// <summary>
/// Told when the player selects a shop upgrade group or a single upgrade.
/// </summary>
public interface IShopItemSelect {
	void DidSelectItemGroup(ShopUpgradeItemGroup itemGroup);
	void DidSelectItem(ShopUpgradeItem item);
}
