using UnityEngine;

/// <summary>
/// A panel that shows its indicator while it loads.
/// </summary>
public class IndicatorLoad : MonoBehaviour {
	public GameObject indicator;

	public void StartIndicator() {
		indicator.SetActive(true);
	}

	public void StopIndicator() {
		indicator.SetActive(false);
	}
}
