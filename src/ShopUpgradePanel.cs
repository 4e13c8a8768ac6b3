/*
 * Holds one selected upgrade item and fills the title, the price of the player's next level and
 * the buy button's state from purchaseSource. The buy handler checks CanBuyKey again and wraps
 * BuyKey between StartTransaction and EndTransaction. ClearSelected drops the item without
 * redrawing; Refresh then blanks the texts and disables the button.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the selected shop item with the price of its next level, and buys that level.
/// </summary>
public class ShopUpgradePanel : MonoBehaviour {
	public IShopPurchase purchaseSource;

	public Text titleText;

	public Text priceText;

	public Button buyButton;

	ShopUpgradeItem item;

	public void SetPanelData(ShopUpgradeItemGroup itemGroup) {
		SetPanelData(itemGroup.descriptor);
	}

	public void SetPanelData(ShopUpgradeItem item) {
		this.item = item;
		Refresh();
	}

	public void ClearSelected() {
		item = null;
	}

	public void Refresh() {
		if (item == null) {
			titleText.text = "";
			priceText.text = "";
			buyButton.interactable = false;
			return;
		}
		// A player stored at level 2 is shown level 3's price and can buy level 3.
		int nextLevel = PlayerData.Instance.LevelForKey(item.key) + 1;
		titleText.text = item.Title();
		priceText.text = purchaseSource.PriceForKey(item.key, nextLevel).ToString();
		buyButton.interactable = purchaseSource.CanBuyKey(item.key, nextLevel);
	}

	//Called By Buy Button
	public void DidPressBuy() {
		int nextLevel = PlayerData.Instance.LevelForKey(item.key) + 1;
		if (purchaseSource.CanBuyKey(item.key, nextLevel)) {
			purchaseSource.StartTransaction();
			purchaseSource.BuyKey(item.key, nextLevel);
			purchaseSource.EndTransaction();
		}
	}
}
