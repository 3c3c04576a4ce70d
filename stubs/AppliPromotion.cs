// Stand-in for the AppliPromotion SDK (app wall and rewarded video): the ad service can't be had,
// so the wall prints its settings and each video step succeeds in turn, printing what it does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public class APUnityPluginSetting
{
	public static string iOSAppkey = "iOSAppkey", AndroidAppKey = "AndroidAppKey", iOSVideoAdAppkey = "iOSVideoAdAppkey", AndroidVideoAdAppKey = "AndroidVideoAdAppKey";
	public static string onStatusArea = "onStatusArea", orientation = "orientation", isClose = "isClose", isReceiveEndcardEventNotification = "isReceiveEndcardEventNotification";
	public static string callbackInitVideoAdObject = "callbackInitVideoAdObject", callbackPrepareAdDelegateObject = "callbackPrepareAdDelegateObject";
	public static string callbackLoadTriggerObject = "callbackLoadTriggerObject", callbackOnTriggerClickObject = "callbackOnTriggerClickObject";
	public static string iOSVideoAdTriggerKey = "iOSVideoAdTriggerKey", iOSVideoAdCreativeId = "iOSVideoAdCreativeId", iOSVideoAdUserId = "iOSVideoAdUserId", iOSVideoAdSecretKey = "iOSVideoAdSecretKey";
	public static string AndroidVideoAdTriggerKey = "AndroidVideoAdTriggerKey", AndroidVideoAdCreativeId = "AndroidVideoAdCreativeId", AndroidVideoAdUserId = "AndroidVideoAdUserId", AndroidVideoAdSecretKey = "AndroidVideoAdSecretKey";

	internal readonly Dictionary<string, object> values = new Dictionary<string, object> ();

	public void setParam (string key, object value) { values[key] = value; }

	internal string Get (string key) { object v; return values.TryGetValue (key, out v) ? v + "" : ""; }

	public override string ToString () { return string.Join (", ", values.Select (p => p.Key + "=" + p.Value)); }
}

public static class APUnityPlugin
{
	private static void Print (string step, APUnityPluginSetting setting) { Engine.Print ("[AppliPromotion] " + step + " " + setting); }

	public static void ShowAppliPromotionWall (APUnityPluginSetting setting) { Print ("ShowAppliPromotionWall", setting); }

	public static void InitVideoAdd (APUnityPluginSetting setting, Action success, Action<string> failure)
	{
		// Success is called at once, inside the call, and failure never is, where the real SDK
		// answers only after its ad server replies.
		Print ("InitVideoAd", setting);
		success ();
	}

	public static void PrepareAdDelegate (APUnityPluginSetting setting, Action success, Action<string> failure)
	{
		Print ("PrepareAdDelegate", setting);
		success ();
	}

	public static void LoadTrigger (APUnityPluginSetting setting, Action<string> success, Action<string> failure)
	{
		Print ("LoadTrigger", setting);
		var key = setting.Get (APUnityPluginSetting.AndroidVideoAdTriggerKey);
		success (JsonSerializer.Serialize (new Dictionary<string, string> {
			{ "TriggerUrl", "http://127.0.0.1/trigger/" + key + ".png" }, { "TriggerKey", key }, { "CreativeId", "1" }
		}));
	}

	/// <summary>"Plays" the video, then reports success with a reward text.</summary>
	public static void OnTriggerClick (APUnityPluginSetting setting, Action<string> success, Action<string> failure, Action endcardClose, Action<string> endcardFailure)
	{
		Print ("OnTriggerClick: video played", setting);
		success (JsonSerializer.Serialize (new Dictionary<string, string> {
			{ "RewardAmount", "1" }, { "RewardUnit", "video" }, { "USERID", setting.Get (APUnityPluginSetting.AndroidVideoAdUserId) }
		}));
	}

	public static Dictionary<string, string> parseObjectToDictionary (string text) { return JsonSerializer.Deserialize<Dictionary<string, string>> (text); }

	public static string getTriggerUrl (Dictionary<string, string> info) { return info["TriggerUrl"]; }
	public static string getTriggerKey (Dictionary<string, string> info) { return info["TriggerKey"]; }
	public static string getCreativeId (Dictionary<string, string> info) { return info["CreativeId"]; }

	public static string CreateRegisteredUserId (int length)
	{
		const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
		var random = new System.Random ();
		return new string (Enumerable.Range (0, length).Select (i => chars[random.Next (chars.Length)]).ToArray ());
	}
}
