// Stand-in for the i-mobile ad SDK: the ad service can't be had, so each call prints, and each
// inline view keeps whether it is visible.
using System.Collections.Generic;
using UnityEngine;

public static class IMobileSdkAdsUnityPlugin
{
	public enum AdType { STANDARDRECTANGLE }
	public enum AdAlignPosition { CENTER }
	public enum AdValignPosition { BOTTOM }

	public static readonly Dictionary<int, bool> visible = new Dictionary<int, bool> ();

	public static void registerFullScreen (string publisherId, string mediaId, string spotId) { Engine.Print ("[i-mobile] registerFullScreen " + spotId); }
	public static void registerInline (string publisherId, string mediaId, string spotId) { Engine.Print ("[i-mobile] registerInline " + spotId); }
	public static void start (string spotId) { Engine.Print ("[i-mobile] start " + spotId); }
	public static void show (string spotId) { Engine.Print ("[i-mobile] show " + spotId); }

	public static int show (string spotId, AdType adType, AdAlignPosition align, AdValignPosition valign)
	{
		int id = visible.Count + 1;
		visible[id] = true;
		Engine.Print ("[i-mobile] show " + spotId + " " + adType + " as view " + id);
		return id;
	}

	public static void setVisibility (int adViewId, bool visibility)
	{
		visible[adViewId] = visibility;
		Engine.Print ("[i-mobile] setVisibility " + adViewId + " " + visibility);
	}
}
