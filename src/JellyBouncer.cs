using UnityEngine;
using System.Collections;

/// <summary>
/// Squashes the scale for a moment and brings it back to where it was.
/// </summary>
public class JellyBouncer : MonoBehaviour {
	public float duration = 0.3f;

	public float amount = 0.15f;

	Vector3 restScale;

	Coroutine routine;

	public void Bounce() {
		if (routine != null) {
			StopCoroutine(routine);
			transform.localScale = restScale;
		}
		routine = StartCoroutine(Squash());
	}

	IEnumerator Squash() {
		restScale = transform.localScale;
		for (float time = 0; time < duration; time += Time.deltaTime) {
			float squash = amount * Mathf.Sin(time / duration * Mathf.PI);
			transform.localScale = new Vector3(restScale.x * (1 + squash), restScale.y * (1 - squash), restScale.z);
			yield return null;
		}
		transform.localScale = restScale;
		routine = null;
	}
}
