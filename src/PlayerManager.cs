/*
 * Writes PlayerPrefs to disk, first storing the shown shop keys joined with commas when asked.
 */
using UnityEngine;

public class PlayerManager : Inutil.Singleton<PlayerManager> {
	public void Save() {
		PlayerPrefs.Save();
	}

	public void SaveShopData() {
		PlayerData.Instance.SetStringValueForKey(ShopDisplayData.SavedKey, string.Join(",", ShopDisplayData.Instance.shownItems.Keys));
		Save();
	}
}
