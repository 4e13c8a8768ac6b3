/*
 * Holds one map venue's layout: its number, unlock keys, sprite location, positions, collider box
 * and sprite instances.
 */
using UnityEngine;
using System.Collections.Generic;
using Lanretor.AssetLocation;

[System.Serializable]
public class MapVenueData {
	public int venueValue;
	public string unlockKey;
	public string venueLockKey;
	public AssetLocation spriteDetail;
	public Vector3 position;
	public Vector3 labelPos;
	public Vector2 colliderOffset;
	public Vector2 colliderSize;
	public List<MapSpriteInstance> instances = new List<MapSpriteInstance>();
}
