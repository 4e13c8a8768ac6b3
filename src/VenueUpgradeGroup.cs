/*
 * A keyed list of decoration items, found by VenueUpgradeList.GroupForKey.
 */
using System.Collections.Generic;

[System.Serializable]
public class VenueUpgradeGroup {
	public string key;
	public string assetBundleName;
	public List<VenueUpgradeItem> items = new List<VenueUpgradeItem>();
}
