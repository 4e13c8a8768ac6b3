/*
 * Shows the mixing and small table sprites for the player's TABLE_LEVEL. As a frame loader,
 * AssetsToLoad reports the two bundles to fetch and Load then reads the sprites from them. Both
 * methods resolve the asset locations again, so Load does not depend on AssetsToLoad having run.
 */
using UnityEngine;
using Lanretor.AssetLocation;
using Lanretor.AssetLoader;
using System.Collections.Generic;

public class TableManager : MonoBehaviour, IFrameLoad
{
	//Members

	[SerializeField]
	private SpriteRenderer mixingTable;

	[SerializeField]
	private SpriteRenderer smallTable;

	[SerializeField]
	private TableAssets tableAssets;

	AssetLocation mixingTableLocation;

	AssetLocation smallTableLocation;

	//Methods

	void LoadMixingTableAsset() {
		Sprite tableSprite = AssetLoader.Instance.ObjectForKey<Sprite>(mixingTableLocation.assetName, typeof(Sprite));
		mixingTable.sprite = tableSprite;
	}

	void LoadSmallTableAsset() {
		Sprite tableSprite = AssetLoader.Instance.ObjectForKey<Sprite>(smallTableLocation.assetName, typeof(Sprite));
		smallTable.sprite = tableSprite;
	}

	//Implementation

	void Awake() {
		// Sorting order 140 against 100 draws the mixing table above the small table.
		mixingTable.sortingOrder = 140;
		smallTable.sortingOrder = 100;
	}

	public void Load() {
		int tableLevel = PlayerData.Instance.LevelForKey("TABLE_LEVEL");
		mixingTableLocation = tableAssets.MixingTableAssetForLevel(tableLevel);
		smallTableLocation = tableAssets.SmallTableAssetForLevel(tableLevel);

		LoadMixingTableAsset();
		LoadSmallTableAsset();
	}

	/// <summary>
	/// Sets the same location fields that Load uses, and returns both bundle names even when they
	/// are equal.
	/// </summary>
	public List<string> AssetsToLoad() {
		int tableLevel = PlayerData.Instance.LevelForKey("TABLE_LEVEL");
		mixingTableLocation = tableAssets.MixingTableAssetForLevel(tableLevel);
		smallTableLocation = tableAssets.SmallTableAssetForLevel(tableLevel);

		return new List<string>(){mixingTableLocation.assetBundleName, smallTableLocation.assetBundleName};
	}
}
