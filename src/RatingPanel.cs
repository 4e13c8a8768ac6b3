using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Shows a 0..1 rating as the fill of its bar, after a delay in seconds.
/// </summary>
public class RatingPanel : MonoBehaviour {
	public Image fill;

	public void SetRating(float rating, float delay) {
		StartCoroutine(ShowRating(rating, delay));
	}

	IEnumerator ShowRating(float rating, float delay) {
		if (delay > 0) {
			yield return new WaitForSeconds(delay);
		}
		fill.fillAmount = rating;
	}
}
