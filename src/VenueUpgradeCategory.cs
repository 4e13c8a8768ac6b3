using System.Collections.Generic;

[System.Serializable]
public class VenueUpgradeCategory {
	public string key;
	public List<VenueGroupCollection> collections = new List<VenueGroupCollection>();

	/// <summary>
	/// Null when the level has no groups.
	/// </summary>
	public VenueGroupCollection CollectionForIndex(int level) {
		return collections.Find(collection => collection.level == level);
	}
}
