using System.Collections.Generic;

/// <summary>
/// The shop keys whose "new" label has been shown, read back from what PlayerManager.SaveShopData stored.
/// </summary>
public class ShopDisplayData {
	public const string SavedKey = "SHOP_SHOWN_ITEMS";

	static ShopDisplayData instance;

	public static ShopDisplayData Instance {
		get {
			if (instance == null) {
				instance = new ShopDisplayData();
			}
			return instance;
		}
	}

	public Dictionary<string, int> shownItems = new Dictionary<string, int>();

	public ShopDisplayData() {
		foreach (string key in UnityEngine.PlayerPrefs.GetString(SavedKey).Split(',', System.StringSplitOptions.RemoveEmptyEntries)) {
			shownItems[key] = 1;
		}
	}
}
