/*
 * Listens for the end of the loading finish and, when the SHOW_LEVEL_AD level is zero or below and
 * ADS_DISABLED is zero, saves the player through PlayerManager.
 */
using UnityEngine;

public class AdEventCaller : MonoBehaviour {
	
	private void OnEnable() {
		if (EventManager.Instance != null) {
			EventManager.Instance.AddListener<LoadingFinishEnd>(DidFinishAnimation);
		}
	}
	
	private void OnDisable() {
		if (EventManager.Instance != null) {
			EventManager.Instance.RemoveListener<LoadingFinishEnd>(DidFinishAnimation);
		}
	}
	
	//Methods
	private void DidFinishAnimation(LoadingFinishEnd finishEndData) {
		int showInter = PlayerData.Instance.LevelForKey("SHOW_LEVEL_AD");

		if (showInter <= 0) {
			if (PlayerData.Instance.LevelForKey("ADS_DISABLED") == 0) {
				PlayerManager.Instance.Save();
			}
		}
	}
}
