using UnityEngine;
using System.Collections.Generic;
using Lanretor.AssetLocation;

/// <summary>
/// The map's venues, its sprite instances, and where each sprite asset is.
/// </summary>
public class MapAssetList : ScriptableObject {
	public List<MapVenueData> venues = new List<MapVenueData>();
	public List<MapSpriteInstance> instances = new List<MapSpriteInstance>();
	public List<AssetLocation> sprites = new List<AssetLocation>();

	public AssetLocation AssetLocationForKey(string key) {
		return sprites.Find(location => location.assetName == key);
	}

	public MapVenueData DataForKey(int venueValue) {
		return venues.Find(venue => venue.venueValue == venueValue);
	}
}
