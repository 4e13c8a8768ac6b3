using UnityEngine;

/// <summary>
/// A map sprite: its asset key, where it stands, and where it moves when it animates out.
/// </summary>
[System.Serializable]
public class MapSpriteInstance {
	public string key;
	public Vector3 position;
	public Vector3 offPosition;
}
