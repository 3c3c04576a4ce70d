using UnityEngine;

public class SplashScene : MonoBehaviour {

	void Awake ()
	{
		#if UNITY_ANDROID
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
		AndroidJavaObject activity   = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");  
		activity.Call("Splash");
		#endif
	}

	// Use this for initialization
	void Start ()
	{

	}
}
