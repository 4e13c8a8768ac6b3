/*
 * Plain serialized venue data; venueGoals starts empty, which StatsTracker.GetVenueGoalsProgress
 * turns into 0 progress.
 */
using UnityEngine;
using Lanretor.AssetLocation;

[System.Serializable]
public class VenueData {
	public int index;
	public string name;
	public VenueGoal[] venueGoals = new VenueGoal[0];
	public AssetLocation background;
	public GameObject backgroundParticles;
	public AudioClip music;
}
