/// <summary>
/// Gives a group's child rows when it opens, and takes them back when it closes.
/// </summary>
public interface IShopItemGroupSource {
	ShopItem ItemForKey(string key);
	void ReturnItemForKey(ShopItem item, string key);
}
