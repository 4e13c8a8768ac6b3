using Lanretor.AssetLocation;

/// <summary>
/// An upgrade that is bought level by level, 1 to maxLevel. The player's level is stored under key.
/// </summary>
[System.Serializable]
public class ShopUpgradeItem {
	public string key;
	public int maxLevel;
	/// <summary>
	/// The prices of levels 1 to maxLevel, in order; a level with no entry is free of that currency.
	/// </summary>
	public float[] coinPrices = new float[0];
	public float[] rubyPrices = new float[0];
	public float[] sapphirePrices = new float[0];
	public string ratingFill;
	public string ratingBackground;
	public AssetLocation thumb;

	public string Title() {
		return key;
	}

	static float PriceForLevel(float[] prices, int level) {
		return level >= 1 && level <= prices.Length ? prices[level - 1] : 0;
	}

	public float UpgradePriceForLevel(int level) {
		return PriceForLevel(coinPrices, level);
	}

	public float UpgradeRubiesForLevel(int level) {
		return PriceForLevel(rubyPrices, level);
	}

	public float UpgradeSapphiresForLevel(int level) {
		return PriceForLevel(sapphirePrices, level);
	}

	public bool CanUpgradeToLevel(int level) {
		return level >= 1 && level <= maxLevel;
	}

	public float Progress() {
		return PlayerData.Instance.LevelForKey(key) / (float)maxLevel;
	}

	/// <summary>
	/// Runs after the level is stored. A bought venue unlocks on the map.
	/// </summary>
	public void OnBuy(int level) {
		if (key == "VENUES_UNLOCKED") {
			EventManager.Instance.TriggerEvent(new MapVenue.VenuePurchaseEvent());
		}
	}
}
