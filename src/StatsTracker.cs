using UnityEngine;

public class StatsTracker {
	/// <summary>
	/// The mean of the goals' progress, each its stat over its target and capped at 1; 0 with no goals.
	/// </summary>
	public static float GetVenueGoalsProgress(VenueGoal[] goals) {
		if (goals.Length == 0) {
			return 0;
		}
		float total = 0;
		foreach (VenueGoal goal in goals) {
			total += Mathf.Clamp(PlayerData.Instance.LevelForKey(goal.statKey) / (float)goal.target, 0, 1);
		}
		return total / goals.Length;
	}
}
