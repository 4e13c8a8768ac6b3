/*
 * Reads and writes the player's ints, floats and strings in PlayerPrefs by key. Currencies are the
 * COINS, RUBIES and SAPPHIRES ints, and VENUE_ACTIVE holds the current venue's index.
 */
using UnityEngine;

/// <summary>
/// The player's levels, values and currencies, kept in PlayerPrefs by key.
/// </summary>
public class PlayerData {
	public static readonly PlayerData Instance = new PlayerData();

	public int LevelForKey(string key) {
		// A key that was never set reads as 0, so a new player starts at level 0 with no currency.
		return PlayerPrefs.GetInt(key);
	}

	public void SetKeyValue(string key, int value) {
		PlayerPrefs.SetInt(key, value);
	}

	public float FloatForKey(string key) {
		return PlayerPrefs.GetFloat(key);
	}

	public void SetFloatValue(string key, float value) {
		PlayerPrefs.SetFloat(key, value);
	}

	public void SetStringValueForKey(string key, string value) {
		PlayerPrefs.SetString(key, value);
	}

	public int GetCurrentVenue() {
		return LevelForKey("VENUE_ACTIVE");
	}

	public int CurrentCoins {
		get { return LevelForKey("COINS"); }
	}

	public int CurrentRubies {
		get { return LevelForKey("RUBIES"); }
	}

	public int CurrentSapphires {
		get { return LevelForKey("SAPPHIRES"); }
	}

	public void SpendCoins(int amount) {
		IncrementStat("COINS", -amount);
	}

	public void SpendRubyGems(int amount) {
		IncrementStat("RUBIES", -amount);
	}

	public void SpendSapphireGems(int amount) {
		IncrementStat("SAPPHIRES", -amount);
	}

	/// <summary>
	/// Reads the value, adds the amount and writes it back; for example, COINS at 1000 followed by
	/// SpendCoins(100) stores 900.
	/// </summary>
	public void IncrementStat(string key, int amount) {
		SetKeyValue(key, LevelForKey(key) + amount);
	}
}
