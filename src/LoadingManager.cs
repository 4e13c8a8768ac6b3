using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lanretor.AssetLoader;

/// <summary>
/// Loads the bundles of every IFrameLoad in the scene, calls Load on each once all are in, then fires
/// LoadingFinishStart, and LoadingFinishEnd when the finish animation is over.
/// </summary>
public class LoadingManager : MonoBehaviour {
	public float finishDuration = 1;

	int bundlesLoading;

	IEnumerator Start() {
		List<IFrameLoad> frameLoads = new List<IFrameLoad>();
		List<string> bundles = new List<string>();
		foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>()) {
			IFrameLoad frameLoad = behaviour as IFrameLoad;
			if (frameLoad != null) {
				frameLoads.Add(frameLoad);
				bundles.AddRange(frameLoad.AssetsToLoad());
			}
		}

		bundlesLoading = bundles.Count;
		foreach (string bundle in bundles) {
			AssetLoader.Instance.LoadAssetBundle(bundle, DidLoadBundle);
		}
		while (bundlesLoading > 0) {
			yield return null;
		}

		foreach (IFrameLoad frameLoad in frameLoads) {
			frameLoad.Load();
		}
		EventManager.Instance.TriggerEvent(new LoadingFinishStart());

		yield return new WaitForSeconds(finishDuration);
		EventManager.Instance.TriggerEvent(new LoadingFinishEnd());
	}

	void DidLoadBundle(string bundleName) {
		bundlesLoading--;
	}
}
