/*
 * A singleton holding the venue list; GetVenueList returns that list's venues array.
 */
using UnityEngine;

public class GameManager : Inutil.Singleton<GameManager> {
	public VenueList venueList;

	public VenueData[] GetVenueList() {
		return venueList.venues;
	}
}
