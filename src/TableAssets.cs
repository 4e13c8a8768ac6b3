using UnityEngine;
using Lanretor.AssetLocation;

/// <summary>
/// The table sprites, one for each table level.
/// </summary>
public class TableAssets : ScriptableObject {
	public AssetLocation[] mixingTables;
	public AssetLocation[] smallTables;

	public AssetLocation MixingTableAssetForLevel(int level) {
		return mixingTables[level];
	}

	public AssetLocation SmallTableAssetForLevel(int level) {
		return smallTables[level];
	}
}
