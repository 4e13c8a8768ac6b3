/*
 * Saves each child's world position into mapAssets as a sprite instance, and on validation sets
 * each child's z to a tenth of its y, e.g. y 20 gives z 2.
 */
using UnityEngine;

public class MapSpriteHelper : MonoBehaviour {

	public MapAssetList mapAssets;

	public void SaveAssets() {
		foreach(Transform child in this.transform) {

			Vector3 position = child.transform.position;

			MapSpriteInstance instance = new MapSpriteInstance();
			// Every saved instance takes this object's name as its key, not the child's.
			instance.key = this.gameObject.name;
			instance.position = position;

			mapAssets.instances.Add(instance);
		}
	}

	void OnValidate() {
		foreach(Transform child in this.transform) {
			
			Vector3 position = child.transform.position;
			position.z = position.y * 0.1f;
			child.transform.position = position;
			
		}
	}
}
