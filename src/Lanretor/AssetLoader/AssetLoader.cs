using UnityEngine;
using System.Collections.Generic;

namespace Lanretor.AssetLoader {
	/// <summary>
	/// Loads asset bundles from the streaming assets, each once, and finds assets in the loaded ones.
	/// </summary>
	public class AssetLoader : Inutil.Singleton<AssetLoader> {
		Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

		public void LoadAssetBundle(string bundleName, System.Action<string> callback) {
			if (!bundles.ContainsKey(bundleName)) {
				bundles[bundleName] = AssetBundle.LoadFromFile(System.IO.Path.Combine(Application.streamingAssetsPath, bundleName));
			}
			callback(bundleName);
		}

		/// <summary>
		/// Null when no loaded bundle has the asset.
		/// </summary>
		public T ObjectForKey<T>(string assetName, System.Type type) where T : Object {
			foreach (AssetBundle bundle in bundles.Values) {
				Object asset = bundle.LoadAsset(assetName, type);
				if (asset != null) {
					return (T)asset;
				}
			}
			return null;
		}
	}
}
