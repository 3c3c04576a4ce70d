// Stand-in for the Google Analytics tracker: the service can't be had, so Start begins the session
// with AppConfig's tracking id for the platform, and LogScreen prints and keeps each screen name.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalytics : MonobehavourSingleton<GoogleAnalytics>
{
	private bool sessionStarted;
	public readonly List<string> screens = new List<string> ();

	protected override void Init ()
	{
	}

	public void Start ()
	{
		if (sessionStarted)
			return;
		sessionStarted = true;
		Engine.Print ("[Analytics] Start " + (Application.platform == RuntimePlatform.Android ? AppConfig.GoogleAnalyticsKeyAndroid : AppConfig.GoogleAnalyticsKeyIOS));
	}

	public void LogScreen (string screenName)
	{
		screens.Add (screenName);
		Engine.Print ("[Analytics] LogScreen " + screenName);
	}
}
