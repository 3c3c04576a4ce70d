using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays a random track of background music. It is found or created on demand through Instance.
/// </summary>
public class GameAudio : MonoBehaviour {

	public List<AudioClip> inGame_BGM = new List<AudioClip>();

	private AudioSource s;
	private static GameAudio _instance;

	void Awake () {
		s = gameObject.GetComponent<AudioSource>();

		// Random.Range with int bounds excludes the upper bound, so only the first four clips are
		// used. inGame_BGM needs at least four clips; a GameAudio created by Instance has none and
		// stays silent.
		if (inGame_BGM.Count > 0)
			s.clip = inGame_BGM[Random.Range(0,4)];
		s.Play();

		s.volume = 1f * GlobalStatic.soundVolume;
	}

	public static GameAudio Instance {
		get {
			if (_instance == null)
				_instance = FindObjectOfType<GameAudio>();
			

			if (_instance == null) {
				// If no GameAudio exists, one is created with the AudioSource that its Awake
				// looks for.
				GameObject singletonObject = new GameObject ("GameAudio", typeof (AudioSource), typeof (GameAudio));
				_instance = singletonObject.GetComponent<GameAudio> ();
			}

			return _instance;
		}
	}

	public void PlaySound(bool status) {
		if(status)
			s.Play();
		else
			s.Pause();
	}
}
