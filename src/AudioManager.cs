/*
 * Plays a sound by calling Play on the AudioSource it is given.
 */
using UnityEngine;

public class AudioManager {
	public static void PlaySFX(AudioSource source) {
		source.Play();
	}
}
