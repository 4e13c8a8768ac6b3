/*
 * Indexes the venues array directly; an index out of range throws.
 */
using UnityEngine;

public class VenueList : ScriptableObject {
	public VenueData[] venues;

	public VenueData GetVenueForIndex(int index) {
		return venues[index];
	}
}
