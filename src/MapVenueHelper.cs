/*
 * Writes this venue object's layout back into the mapAssets entry for value: a sprite location
 * from this object's name and sprite, the world positions of the object and its label child, and
 * new fog sprite instances.
 */
using UnityEngine;
using Lanretor.AssetLocation;

public class MapVenueHelper : MonoBehaviour {

    public MapAssetList mapAssets;

	public int value;

	public void SaveVenue() {

        Transform label = this.transform.Find("label");

        MapVenueData data = mapAssets.DataForKey(value);

        data.spriteDetail = new AssetLocation(this.gameObject.name, this.GetComponent<SpriteRenderer>().sprite.name);

        data.labelPos = label.position;
        data.position = this.transform.position;
        // Old instances are cleared first, so each save keeps at most the two fog instances found
        // now.
        data.instances.Clear();

        MapSpriteInstance instance = AddMapSpriteInstance("map_fog", "map_fog_target");

        if (instance != null) {
            data.instances.Add(instance);
		}

        instance = AddMapSpriteInstance("map_fog_small", "map_fog_small_target");
        
        if (instance != null) {
            data.instances.Add(instance);
		}
	}

    /// <summary>
    /// Returns null when the trans child is missing; otherwise pairs its position with the target
    /// child's position, the off position MapSprite drifts toward.
    /// </summary>
    public MapSpriteInstance AddMapSpriteInstance(string trans, string target) {
        Transform particle = this.transform.Find(trans);
        if (particle != null) {
            MapSpriteInstance data = new MapSpriteInstance();
            data.position = particle.position;
            data.key = particle.name;

            Transform particleTarget = this.transform.Find(target);

            data.offPosition = particleTarget.position;

            return data;
        }
        return null;
    }
}
