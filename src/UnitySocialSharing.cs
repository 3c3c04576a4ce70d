/*
 * Shares text to Facebook or Twitter through native plugins and falls back to a default
 * promotional text when no content is given. OnClickShare plays the button sound first and shares
 * only once the sound finishes. The Android paths report success to onShareCompleted right after
 * starting the share intent. The iOS paths report the plugin's result from a handler set just
 * before posting.
 */
using System;
using UnityEngine;

public class UnitySocialSharing : MonobehavourSingleton<UnitySocialSharing>
{
	const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
	const string TWEET_LANGUAGE = "en";
	private string defaultText;

	public string sharedText;

	public enum SocialType
	{
		Facebook,
		Twitter
	}
	public event System.Action<SocialType, bool> onShareCompleted;

	public void OnClickShare(SocialType type, string content = "")
	{
		FXSound.Instance.PlayFXSound(() => {
			Share (type, content);
		});
	}

	public void Share(SocialType type, string content = "")
	{
		// sharedText persists between calls and every share method reads it, so the platform
		// methods called alone use whatever text was last set.
		if (!string.IsNullOrEmpty(content))
			sharedText = content;
		else
			sharedText = defaultText;
		
		// Both branches go through the Android share helpers; the iOS methods are not reached from
		// here.
		if (type == SocialType.Facebook)
			FacebookShare ();
		else if (type == SocialType.Twitter)
			TwitterShare ();		
	}

	protected override void Init()
	{
		// Builds the default share text with the common application URL appended.
		defaultText = "ハマる、かわいいねこの迷路ゲーム #激ムズ！にゃんぷー迷路 " + AppConfig.APPLICATION_URL_COMMON;
	}
	
	public void FacebookShare()
	{
		AndroidSocialGate.StartShareIntent( "SHARE FACEBOOK CAPTION", sharedText, "facebook.katana");
		if (onShareCompleted != null)
			onShareCompleted(SocialType.Facebook, true);
	}

	public void TwitterShare()
	{
		androidTwitterShare();
		if (onShareCompleted != null)
			onShareCompleted(SocialType.Twitter, true);	
	}

	public void androidFacebookShare()
	{
		AndroidSocialGate.StartShareIntent( "SHARE FACEBOOK CAPTION", sharedText, "facebook.katana");
	}

	public void androidTwitterShare()
	{
		// If a launch intent exists for the package, the native share intent is used; otherwise
		// the browser opens the tweet URL.
		if (isAppInstalled("com.twitter.android"))
			AndroidSocialGate.StartShareIntent( "SHARE ON TWITTER CAPTION", sharedText, "twi");
		else
			ShareToTwitterUsingURL(sharedText);
	}

	public void androidShare()
	{
		AndroidSocialGate.StartShareIntent( "SHARE ON MULTIPLE MEDIA", sharedText, string.Empty);
	}

	public void iOSFacebookShare()
	{
		// Assignment replaces any earlier handler rather than adding one, so only the latest
		// listener is notified.
		IOSSocialManager.instance.OnFacebookPostResult = (result) => {
			if (onShareCompleted != null)
				onShareCompleted(SocialType.Facebook, result.IsSucceeded);
		};
		
		IOSSocialManager.instance.FacebookPost(sharedText);
	}

	void shareFBCallback(ISN_Result result)
	{
		IOSSocialManager.instance.OnFacebookPostResult -= shareFBCallback;
		if (onShareCompleted != null)
			onShareCompleted(SocialType.Facebook, result.IsSucceeded);
	}

	public void iOSTwitterShare()
	{
		IOSSocialManager.instance.OnTwitterPostResult = (result) => {
			if (onShareCompleted != null)
				onShareCompleted(SocialType.Twitter, result.IsSucceeded);
		};
		
		IOSSocialManager.instance.TwitterPost(sharedText);
	}
	
	/// <summary>
	/// Checks installation by asking the package manager for a launch intent. A missing package, or
	/// an exception from the Java call, yields false.
	/// </summary>
	public bool isAppInstalled (string bundleID)
	{
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity"); 
		AndroidJavaObject packageManager = activity.Call<AndroidJavaObject> ("getPackageManager");
		
		Debug.Log ("************Launch the selected application");
		AndroidJavaObject launchIntent = null;
		try{
			launchIntent = packageManager.Call<AndroidJavaObject> ("getLaunchIntentForPackage", bundleID);      
		} catch (System.Exception e) {          
			Debug.Log("Exeption : "+e.Message);
		}
		if(launchIntent == null) {
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// Both the text and the language are URL-escaped, so spaces, # and non-ASCII characters
	/// survive in the query string.
	/// </summary>
	private void ShareToTwitterUsingURL(string textToDisplay)
	{
		// Twitterに投稿する文章
		Application.OpenURL (TWITTER_ADDRESS
		                    + "?text=" + WWW.EscapeURL (textToDisplay)
		                    + ("&lang=" + WWW.EscapeURL (TWEET_LANGUAGE)));
	}
}
