/*
 * Plays a randomly chosen button or start clip through one audio source that survives scene loads.
 * The instance is created lazily from the "SoundFX" resource prefab on first access. Each play
 * runs as a coroutine that waits until the source stops, then invokes an optional callback, so
 * callers can run an action after the sound ends.
 */
using UnityEngine;
using System.Collections;
using System;

public class FXSound : MonoBehaviour {

	private static FXSound _instance;
	public static FXSound Instance {
		get {
			if (_instance == null) {
				var go = (GameObject) Instantiate (Resources.Load ("SoundFX"));
				_instance = go.GetComponent <FXSound> ();
			}
			return _instance;
		}
	}

	public AudioClip[] buttonFX;
	public AudioClip[] startFX;

	private AudioSource audioSource;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		audioSource = gameObject.GetComponent<AudioSource>();
	}

	#region Play button FX

	public void PlayFXSound(Action callback = null) {
		PlaySound(GetAudioClip(buttonFX), callback);
	}

	public void PlayMeowSound() {
		PlaySound(GetAudioClip(startFX));
	}

	#endregion

	void PlaySound(AudioClip clip, Action callback = null) {
		StartCoroutine(_PlaySound(clip, callback));
	}

	IEnumerator _PlaySound(AudioClip clip, Action callback) {
		// With a null clip, meaning an empty or null array, nothing plays and the callback is
		// never invoked.
		if (clip != null) {
			audioSource.clip = clip;
			audioSource.volume = 1f * GlobalStatic.soundVolume;
			audioSource.Play();

			// Yields one frame before polling, so isPlaying is not tested in the same frame that
			// Play was called.
			yield return new WaitForEndOfFrame();
			while (audioSource.isPlaying)
				yield return new WaitForEndOfFrame();

			if (callback != null)
				callback();
		}
	}

	AudioClip GetAudioClip(AudioClip[] clips) {
		if (clips != null && clips.Length > 0) {
			int index = UnityEngine.Random.Range(0, clips.Length);
			return clips[index];
		}
		return null;
	}

}
