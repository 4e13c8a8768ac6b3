using UnityEngine;

/// <summary>
/// A decoration: its sprite, where it stands, its Euler rotation, its scale and its order in front of the
/// background.
/// </summary>
[System.Serializable]
public class VenueUpgradeItem {
	public string assetName;
	public Vector3 position;
	public Vector3 rotation;
	public Vector3 scale = Vector3.one;
	public int drawOrder;
}
