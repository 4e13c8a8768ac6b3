/// <summary>
/// Two shop categories, Items and Venues, stored as 0 and 1.
/// </summary>
public enum ShopItemCategory {
	Items,
	Venues
}
