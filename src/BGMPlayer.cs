/*
 * A singleton whose bgmSource holds the AudioSource for background music.
 */
using UnityEngine;

public class BGMPlayer : Inutil.Singleton<BGMPlayer> {
	public AudioSource bgmSource;
}
