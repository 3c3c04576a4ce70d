/*
 * Keeps game-wide state in static fields that network responses and gameplay code read and write.
 * A campaign counts as valid only when its appliable window contains the current local time. On
 * iPhone, the verification flag must also be set; on other platforms that flag is ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Global static.
/// </summary>
public class GlobalStatic
{
	public static float soundVolume;
	public static bool isVerification;
	public static CampaignInfo campaignInfo;
	public static int currentStage;
	public static int currentLevel;
	public static float currentTimer;
	public static List<NotificationInfo> notices;
	public static bool lockMedium = false;
	public static bool lockHard = false;
	public static AdsConfig adsConfig;

	public static bool IsValidCampaign
	{
		get{
			return (campaignInfo != null && campaignInfo.IsValid && (Application.platform != RuntimePlatform.IPhonePlayer || isVerification));
		}
	}

	/// <summary>
	/// Campaign info.
	/// </summary>
	public class CampaignInfo
	{
		private const string DATE_TIME_FORMAT = "yyyy/MM/dd HH:mm:ss";
		private const string SPLIT_CHAR = "~";
		public string title;
		public string text;
		public string date;
		public string deadLine;
		public string dialogue;
		public string appliable;

		public bool IsValid
		{
			get {
				try
				{
					// Expects the form start~end, each side in yyyy/MM/dd HH:mm:ss. Both sides are
					// trimmed and parsed exactly with the invariant culture, and both bounds are
					// inclusive.
					var dateRange = appliable.Split(SPLIT_CHAR.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
					var dateStart = DateTime.ParseExact(dateRange[0].Trim(), DATE_TIME_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
					var dateEnd = DateTime.ParseExact(dateRange[1].Trim(), DATE_TIME_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
					return (DateTime.Now.CompareTo(dateStart) >= 0 && DateTime.Now.CompareTo(dateEnd) <= 0);
				}
				catch(Exception ex)
				{
					Debug.LogError(ex.Message);
					return false;
				}
			}
		}
	}

	public class NotificationInfo
	{
		public string title;
		public string contents;
	}
}
