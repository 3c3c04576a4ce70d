/*
 * Runs a three-second countdown before play: every second one number image turns white, the
 * countdown sound starts after one second, and 1.25 seconds after the last step the gameplay scene
 * loads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CountDown : MonoBehaviour {
	public Image[] number;
	private AudioSource coundownAudio;

	private float timer;

	void Awake() {
		this.coundownAudio = GameObject.Find("Countdown Audio").gameObject.GetComponent<AudioSource>();

		timer = 3f;

		StartCoroutine(countDown());
		StartCoroutine (startCountdownSound ());
	}

	private IEnumerator startCountdownSound () {

		yield return new WaitForSeconds (1f);
		coundownAudio.Play ();

		coundownAudio.volume = 1f * GlobalStatic.soundVolume;

	}

	private IEnumerator countDown() {
		while(timer > 0) {
			yield return new WaitForSeconds(1f);

			timer--;

			// timer goes 3, 2, 1, 0, so number[2], number[1] and number[0] light up in that order;
			// number needs at least three images.
			number[(int)timer].color = Color.white;
		}
		yield return new WaitForSeconds(1.25f);

		SceneHandler.Instance.Load(SceneType.Gameplay, false);
	}
}
