/*
 * Places a map sprite from a saved instance and animates it. Bounce starts an endless vertical
 * wobble, while AnimateOut drifts the sprite to its off position with a wobble and then destroys
 * it. Both share one routine slot, so starting either stops the one already running.
 */
using UnityEngine;
using System.Collections;
using Lanretor.AssetLocation;
using Lanretor.AssetLoader;

public class MapSprite : MonoBehaviour {

	MapSpriteInstance instance;

	public SpriteRenderer spriteRenderer;

	public float speed = 0.5f;

	Coroutine routine;

	public void LoadMapSprite(MapSpriteInstance spriteInstance, AssetLocation location) {
		instance = spriteInstance;

		Sprite loadedSprite = AssetLoader.Instance.ObjectForKey<Sprite>(location.assetName, typeof(Sprite));
		this.spriteRenderer.sprite = loadedSprite;
		this.transform.position = spriteInstance.position;

		this.transform.localScale = Vector3.one;
		this.transform.rotation = Quaternion.identity;
	}

	public void AnimateOut() {

		if (routine != null) {
			this.StopCoroutine(routine);
		}

		routine = this.StartCoroutine(MoveOutRoutine(Random.Range(0.005f, 0.01f), Random.Range(2.5f, 3.5f)));
	}

	IEnumerator MoveOutRoutine(float movementValue, float movementScale) {

		// Starts from the saved instance position rather than the current transform, so a sprite
		// caught mid-wobble starts from that saved point.
		Vector3 start = instance.position;
		Vector3 end = instance.offPosition;

		float duration = 0;

		float progress = 0;

		while (progress < 1) {

			duration += Time.deltaTime;
			// With speed 0.5, progress grows by half a unit per second, so the move lasts about
			// two seconds; the snap to end below settles any overshoot on the last step.
			progress += Time.deltaTime * speed;

			Vector3 lerped = Vector3.Lerp(start, end, progress);
			lerped.y += movementValue * Mathf.Sin(duration * movementScale);

			this.transform.position = lerped;

			yield return null;
		}

		this.transform.position = end;
		routine = null;

		Destroy(this.gameObject);

		yield break;
	}

	public void Bounce(float offset) {
		if (routine != null) {
			this.StopCoroutine(routine);
		}
		routine = this.StartCoroutine(AnimateMovement(offset, Random.Range(0.005f, 0.01f), Random.Range(2.5f, 3.5f)));
	}

	IEnumerator AnimateMovement(float offset, float movementValue, float movementScale) {
		Vector3 startPosition = this.transform.position;

		float duration = 0;

		// Runs until the next Bounce or AnimateOut stops it; offset shifts the sine phase so that
		// sprites can wobble out of step.
		while (true) {
			this.transform.position = startPosition + new Vector3(0, movementValue * Mathf.Sin(offset + (duration * movementScale)), 0);

			duration += Time.deltaTime;
			yield return null;
		}
	}

}
