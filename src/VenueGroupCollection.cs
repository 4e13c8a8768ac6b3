using System.Collections.Generic;

/// <summary>
/// The groups that a category places at one level.
/// </summary>
[System.Serializable]
public class VenueGroupCollection {
	public int level;
	public List<string> groupNames = new List<string>();
}
