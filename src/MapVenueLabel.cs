using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The label of a map venue: its name, goal progress, boosts and lock. Its Animator shows the parts.
/// </summary>
[RequireComponent(typeof(Animator))]
public class MapVenueLabel : MonoBehaviour {
	public MapVenue mapVenue;

	public Text nameText;

	public Image progressFill;

	public Text boostText;

	public GameObject lockImage;

	public float progressSpeed = 1;

	public void SetText(string text) {
		nameText.text = text;
	}

	public void SetProgressValues(float from, float to) {
		StartCoroutine(AnimateProgress(from, to));
	}

	IEnumerator AnimateProgress(float from, float to) {
		for (float progress = 0; progress < 1; progress += Time.deltaTime * progressSpeed) {
			progressFill.fillAmount = Mathf.Lerp(from, to, progress);
			yield return null;
		}
		progressFill.fillAmount = to;
	}

	public void SetBoostQuantity(int quantity) {
		boostText.text = quantity.ToString();
	}

	public void SetLockImage(bool shown) {
		lockImage.SetActive(shown);
	}
}
