namespace Lanretor.AssetLocation {
	/// <summary>
	/// Where an asset is: the bundle that holds it and its name in that bundle.
	/// </summary>
	[System.Serializable]
	public class AssetLocation {
		public string assetBundleName;
		public string assetName;

		public AssetLocation(string assetBundleName, string assetName) {
			this.assetBundleName = assetBundleName;
			this.assetName = assetName;
		}
	}
}
