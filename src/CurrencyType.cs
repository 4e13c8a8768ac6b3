/// <summary>
/// The kinds of currency; PPCurrencySpawner uses each one's number as an index into
/// currencyPrefabs.
/// </summary>
public enum CurrencyType {
	Coin,
	Ruby,
	Sapphire
}
