using UnityEngine;

/// <summary>
/// Spawns currency pieces on the coin layer. displayedValue counts up from the start value by each
/// piece's worth.
/// </summary>
public class PPCurrencySpawner : MonoBehaviour {
	/// <summary>
	/// One prefab for each CurrencyType, in its order.
	/// </summary>
	public GameObject[] currencyPrefabs;

	public float displayedValue;

	const int MaxPieces = 10;

	/// <summary>
	/// Splits an amount into at most about MaxPieces pieces of one value. For example, 500 is 10 of 50;
	/// what does not divide evenly is left out.
	/// </summary>
	public static CurrencyValueCount CoinCountForValue(int amount) {
		CurrencyValueCount valueCount = new CurrencyValueCount();
		valueCount.value = Mathf.Max(1, amount / MaxPieces);
		valueCount.count = Mathf.Max(0, amount) / valueCount.value;
		return valueCount;
	}

	public void SpawnItem(Vector3 position, float startValue, CurrencyValueCount valueCount, CurrencyType type, float scale) {
		displayedValue = startValue;
		for (int i = 0; i < valueCount.count; i++) {
			GameObject piece = Instantiate(currencyPrefabs[(int)type]);
			piece.transform.SetParent(transform);
			piece.transform.position = position;
			piece.transform.localScale = Vector3.one * scale;
			displayedValue += valueCount.value;
		}
	}
}
