using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The venue decorations: categories such as "tip2" give the groups for each level.
/// </summary>
public class VenueUpgradeList : ScriptableObject {
	public List<VenueUpgradeCategory> categories = new List<VenueUpgradeCategory>();
	public List<VenueUpgradeGroup> groups = new List<VenueUpgradeGroup>();

	public VenueUpgradeCategory CategoryForKey(string key) {
		return categories.Find(category => category.key == key);
	}

	public VenueUpgradeGroup GroupForKey(string key) {
		return groups.Find(group => group.key == key);
	}
}
