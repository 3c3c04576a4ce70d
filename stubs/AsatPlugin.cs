// Stand-in for the ad-tracking SDK: the tracking service can't be had, so Track and Event print,
// and the user id is made at the first call.
using System;
using UnityEngine;

public static class AsatPlugin
{
	private static string userId;
	public static string iOSAccessCode;
	public static bool iOSiAd;
	public static bool sandbox;

	public static void Track () { Engine.Print ("[AdTracking] Track"); }
	public static void Event (string name, int value) { Engine.Print ("[AdTracking] Event " + name + " " + value); }
	public static string getUserId () { return userId ?? (userId = Guid.NewGuid ().ToString ("N")); }
}
