/*
 * Builds the map when a LoadingFinishStart event arrives. It instantiates one venue object per
 * venue entry and one sprite object per sprite instance in mapAssets. Each venue is linked back to
 * this manager and paired with the VenueData for its index. Each sprite is parented under this
 * manager.
 */
using UnityEngine;
using System.Collections;
using Lanretor.AssetLoader;
using Lanretor.AssetLocation;
using System.Collections.Generic;

public class MapManager : MonoBehaviour {
	public GameObject mapVenuePrefab;
	public MapAssetList mapAssets;

	public Hashtable spriteTable;

	public VenueList venueList;

	public GameObject mapSpritePrefab;

	//Implementation

	void OnEnable() {
		EventManager.Instance.AddListener<LoadingFinishStart>(DidFinishLoading);
	}
	
	void OnDisable() {
		if (EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<LoadingFinishStart>(DidFinishLoading);
		}
	}

	void DidFinishLoading(LoadingFinishStart start) {
		LoadList(mapAssets);
	}
	
	void Awake() {
		spriteTable = new Hashtable();
	}

	/// <summary>
	/// Returns the renderer list stored under key, creating and storing an empty one on first
	/// request so later calls share the same list.
	/// </summary>
	List<SpriteRenderer> ListForKey(string key) {
		if (!spriteTable.ContainsKey(key)) {
			spriteTable[key] = new List<SpriteRenderer>();
		}
		return (List<SpriteRenderer>)spriteTable[key];
	}

	void LoadList(MapAssetList list) {

		foreach(MapVenueData data in list.venues) {
			MapVenue venue = GameObject.Instantiate(mapVenuePrefab).GetComponent<MapVenue>();
			venue.parentManager = this;
			VenueData venueData = venueList.GetVenueForIndex(data.venueValue);
			venue.LoadVenueData(data, venueData);
		}

		foreach(MapSpriteInstance instance in list.instances) {
			AssetLocation location = mapAssets.AssetLocationForKey(instance.key);

			MapSprite sprite = GameObject.Instantiate(mapSpritePrefab).GetComponent<MapSprite>();
			sprite.transform.SetParent(this.transform);
			sprite.LoadMapSprite(instance, location);
		}
	}
}
