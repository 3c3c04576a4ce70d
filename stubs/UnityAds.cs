// Stand-in for the Unity Ads SDK: the ad service can't be had, so Initialize makes it ready and
// Show prints, then reports the video finished.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		private static bool ready;

		public static void Initialize (string gameId, bool testMode)
		{
			ready = true;
			Engine.Print ("[UnityAds] Initialize " + gameId);
		}

		public static bool isReady () { return ready; }

		public static void Show (string placementId = null, ShowOptions options = null)
		{
			Engine.Print ("[UnityAds] Show");
			if (options != null && options.resultCallback != null)
				options.resultCallback (ShowResult.Finished);
		}
	}
}
