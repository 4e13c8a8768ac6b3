/// <summary>
/// count pieces, each worth value.
/// </summary>
public class CurrencyValueCount {
	public int value;
	public int count;
}
