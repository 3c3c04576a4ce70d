/*
 * Keeps one background-music object alive across scene loads. Each frame it sets the music's
 * volume from the current scene and the global sound volume.
 */
using UnityEngine;

public class BGM_player:MonoBehaviour{
	private static BGM_player _instance;
	AudioSource s;
	
	public static BGM_player Instance {
		get {
			if (_instance == null) {
				// The first access creates the object from the SoundBackground resource prefab.
				// That prefab must carry a BGM_player component.
				GameObject obj = Instantiate (Resources.Load ("SoundBackground")) as GameObject;
				_instance = obj.GetComponent<BGM_player> ();
			}
			return _instance;
		}
	}
	
	private void Awake()
	{
        s = this.gameObject.GetComponent<AudioSource>();
		DontDestroyOnLoad (this.gameObject);
	}
	
	// Update is called once per frame
	void Update()
	{
		// Countdown and gameplay mute the music (0 × volume) but restart it if it has stopped, so
		// it is already playing when another scene turns it up.
		if (SceneHandler.Instance.CurrentScene == SceneType.Countdown ||
			SceneHandler.Instance.CurrentScene == SceneType.Gameplay) {
			s.volume =  0f * GlobalStatic.soundVolume;
			if (!s.isPlaying)
				s.Play();
		} else {
			s.volume =  1f * GlobalStatic.soundVolume;		
		}
	}
	
	public void Play()
	{	

	}
}
