public class Balance {
	/// <summary>
	/// The days completed at every venue of the game's list, added up.
	/// </summary>
	public static int CountDaysCompleted() {
		int days = 0;
		foreach (VenueData venue in GameManager.Instance.GetVenueList()) {
			days += PlayerData.Instance.LevelForKey("VENUE" + venue.index + "_DAYS");
		}
		return days;
	}
}
