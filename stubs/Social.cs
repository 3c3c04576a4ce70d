// Stand-ins for the share and notification plugins (Android share intents, iOS social posts,
// Android local notifications): the phone can't be had, so each call prints, and an iOS post
// reports success to the assigned handler.
using System;
using UnityEngine;

public static class AndroidSocialGate
{
	public static void StartShareIntent (string caption, string message, string packageName)
	{
		Engine.Print ("[Share] intent '" + caption + "' '" + message + "' package '" + packageName + "'");
	}
}

public class ISN_Result
{
	public bool IsSucceeded { get; internal set; }
}

public class IOSSocialManager
{
	public static readonly IOSSocialManager instance = new IOSSocialManager ();
	public Action<ISN_Result> OnFacebookPostResult, OnTwitterPostResult;

	public void FacebookPost (string text)
	{
		Engine.Print ("[Share] Facebook post '" + text + "'");
		if (OnFacebookPostResult != null)
			OnFacebookPostResult (new ISN_Result { IsSucceeded = true });
	}

	public void TwitterPost (string text)
	{
		Engine.Print ("[Share] Twitter post '" + text + "'");
		if (OnTwitterPostResult != null)
			OnTwitterPostResult (new ISN_Result { IsSucceeded = true });
	}
}

public class AndroidNotificationBuilder
{
	internal readonly string description;

	public AndroidNotificationBuilder (int id, string title, string message, int time)
	{
		description = id + " '" + title + "' '" + message + "' in " + time + " s";
	}
}

public class AndroidNotificationManager
{
	public static readonly AndroidNotificationManager instance = new AndroidNotificationManager ();

	public void ScheduleLocalNotification (AndroidNotificationBuilder builder) { Engine.Print ("[Notification] scheduled " + builder.description); }
}
