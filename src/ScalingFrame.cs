using UnityEngine;
using System.Collections;

/// <summary>
/// A frame that grows from nothing to full size each time it is shown.
/// </summary>
public class ScalingFrame : Lanretor.UI.Frame {
	public float scaleSpeed = 5;

	public override void Show() {
		base.Show();
		StartCoroutine(ScaleIn());
	}

	IEnumerator ScaleIn() {
		for (float progress = 0; progress < 1; progress += Time.deltaTime * scaleSpeed) {
			transform.localScale = Vector3.one * progress;
			yield return null;
		}
		transform.localScale = Vector3.one;
	}
}
