using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The blurred backdrop behind frames. Its shader's "_Size" is the blur amount, 0 when hidden.
/// </summary>
public class BlurShaderPanel : MonoBehaviour {
	public Image blurImage;

	public float fadeSpeed = 4;

	public void ShowBlur(bool animated) {
		blurImage.gameObject.SetActive(true);
		if (animated) {
			StartCoroutine(FadeIn());
		}
		else {
			blurImage.material.SetFloat("_Size", 1);
		}
	}

	IEnumerator FadeIn() {
		for (float size = 0; size < 1; size += Time.deltaTime * fadeSpeed) {
			blurImage.material.SetFloat("_Size", size);
			yield return null;
		}
		blurImage.material.SetFloat("_Size", 1);
	}

	public void HideBlur() {
		blurImage.material.SetFloat("_Size", 0);
		blurImage.gameObject.SetActive(false);
	}
}
