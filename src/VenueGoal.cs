/// <summary>
/// A venue's goal: the stat statKey reaching target.
/// </summary>
[System.Serializable]
public class VenueGoal {
	public string statKey;
	public int target;
}
