/*
 * Fetches remote JSON settings over HTTP and stores the parsed results in GlobalStatic fields.
 * Each GetAPI method passes a response handler to GetWWW, which runs a coroutine and hands the
 * outcome to Loom's main-thread queue. The handler parses the body with MiniJSON and overwrites
 * the matching static only when the expected key is present. It then reports the transport status
 * to the caller. A failed request leaves the existing static values untouched.
 */
using MiniJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Network handler.
/// </summary>
public class NetworkHandler : MonobehavourSingleton<NetworkHandler>
{
	#region Fields
	public const string URL_API_CAMPAIGN = "http://api.example/catmaze/campaign.json";
	public const string URL_API_VERIFICATION = "http://api.example/catmaze/checkExaminationFlag.json";
	public const string URL_API_AD_SETTING_ANDROID = "http://api.example/catmaze/ad_setting_android.json";
	public const string URL_API_AD_SETTING_IOS = "http://api.example/catmaze/ad_setting_ios.json";
	public const string URL_API_NOTIFICATION_SETTING = "http://api.example/catmaze/notice.json";
	#endregion
	
	#region Methods
	protected override void Init()
	{
	}

	/// <summary>
	/// Fetches campaign settings. Only a response whose "campaign" list holds an entry replaces
	/// GlobalStatic.campaignInfo. The callback gets the transport status, not whether parsing found
	/// anything.
	/// </summary>
	public void GetAPICampaign(Action<bool> callback)
	{
		var url = URL_API_CAMPAIGN;
		GetWWW(url, (status, message) => {
			Debug.Log(string.Format("Response Url: '{0}' - Status: '{1}' - With response: \n{2}", url, status, message));
			
			if (status)
			{
				var dictData = Json.Deserialize(message) as Dictionary<string, object>;
				// Only the first campaign entry is read, and any later entries are ignored.
				if (dictData.ContainsKey("campaign") && (dictData["campaign"] as List<object>).Count > 0)
				{
					var listData = dictData["campaign"] as List<object>;
					var campData = listData[0] as Dictionary<string, object>;
					GlobalStatic.campaignInfo = new GlobalStatic.CampaignInfo(){
						title = campData["title"].ToString(),
						text = campData["text"].ToString(),
						date = campData["date"].ToString(),
						deadLine = campData["deadline"].ToString(),
						dialogue = campData["dialog"].ToString(),
						appliable = campData["appliable"].ToString()
					};
				}
			}
			
			// Called with the request status whether or not parsing changed anything.
			if (callback != null)
				callback(status);
		});
	}

	public void GetAPIAdsSetting(Action<bool> callback)
	{
		// Any platform other than Android, the editor included, requests the iOS settings.
		var url = (Application.platform == RuntimePlatform.Android) ? URL_API_AD_SETTING_ANDROID : URL_API_AD_SETTING_IOS;
		GetWWW(url, (status, message) => {
			Debug.Log(string.Format("Response Url: '{0}' - Status: '{1}' - With response: \n{2}", url, status, message));
			
			if (status)
			{
				var dictData = Json.Deserialize(message) as Dictionary<string, object>;
				if (dictData.ContainsKey("ad_setting"))
				{
					var listData = dictData["ad_setting"] as List<object>;
					var listAdsSetting = new List<AdsSettingInfo>();
					for (int i = 0; i < listData.Count; i++) {
						var adsSingleSetting = new AdsSettingInfo();
						var dictSetting = listData[i] as Dictionary<string, object>;
						adsSingleSetting.name = dictSetting["name"].ToString();

						var listDetail = new List<AdsSettingDetail>();
						var setting = dictSetting["setting"] as List<object>;
						// Each setting is a list of objects whose keys are ad types and whose
						// values are ratios, and every key becomes one detail. For example,
						// {"a":70,"b":30} yields two details with ratios 70 and 30.
						foreach (var item in setting) {
							var ratios = item as Dictionary<string, object>;
							foreach (var k in ratios.Keys) {
								var detail = new AdsSettingDetail();
								detail.ads_type = k;
								// Going through ToString accepts both a JSON number and a numeric
								// string, so 30 and "30" both give 30.
								detail.ratio = Convert.ToInt32(ratios[k].ToString());
								listDetail.Add(detail);
								Debug.Log("Ads: " + k + " - value: " + ratios[k]);
							}
						}

						adsSingleSetting.adsInfo = listDetail;
						listAdsSetting.Add(adsSingleSetting);
					}

					// The whole config is replaced, not merged with earlier settings.
					GlobalStatic.adsConfig = new AdsConfig();
					GlobalStatic.adsConfig.settings = listAdsSetting;
				}
			}
			
			if (callback != null)
				callback(status);
		});
	}

	public void GetAPIVerification(Action<bool> callback)
	{
		var url = URL_API_VERIFICATION;
		GetWWW(url, (status, message) => {
			Debug.Log(string.Format("Response Url: '{0}' - Status: '{1}' - With response: \n{2}", url, status, message));
			
			if (status)
			{
				// AppVersion must parse as a System.Version. Equals compares every component, so
				// 1.2 and 1.2.0 do not match.
				var appVersion = new Version(AppConfig.Instance.AppVersion);
				var dictData = Json.Deserialize(message) as Dictionary<string, object>;
				if (dictData.ContainsKey("versions"))
				{
					var listData = dictData["versions"] as List<object>;
					for (int i = 0; i < listData.Count; i++)
					{
						var versionData = listData[i] as Dictionary<string, object>;
						var version = new Version(versionData["version"].ToString());
						if (appVersion.Equals(version))
						{
							bool isExamination = false;
							// An unparsable flag leaves isExamination false, which sets
							// isVerification true. If no version entry matches, isVerification
							// keeps its previous value.
							bool.TryParse((versionData["isExamination"].ToString()), out isExamination);
							GlobalStatic.isVerification = !isExamination;
							break;
						}
					}
				}
			}

			if (callback != null)
				callback(status);
		});
	}

	public void GetAPILocalNotification(Action<bool> callback)
	{
		var url = URL_API_NOTIFICATION_SETTING;
		GetWWW(url, (status, message) => {
			Debug.Log(string.Format("Response Url: '{0}' - Status: '{1}' - With response: \n{2}", url, status, message));
			
			if (status)
			{
				var dictData = Json.Deserialize(message) as Dictionary<string, object>;
				if (dictData.ContainsKey("notice"))
				{
					// Builds a fresh list so the static is swapped in a single assignment after
					// all items are read.
					var itemList = new List<GlobalStatic.NotificationInfo>();
					var listData = dictData["notice"] as List<object>;
					for (int i = 0; i < listData.Count; i++) {
						var item = listData[i] as Dictionary<string, object>;
						var notify = new GlobalStatic.NotificationInfo(){
							title = item["title"].ToString(),
							contents = item["contents"].ToString(),
						};
						itemList.Add(notify);
					}

					GlobalStatic.notices = itemList;
				}
			}

			if (callback != null)
				callback(status);
		});
	}

	public void GetWWW(string path, Action<bool, string> callback)
	{
		StartCoroutine(_GetWWW(path, callback));
	}

	IEnumerator _GetWWW(string path, Action<bool, string> callback)
	{
		WWW www = new WWW(path);
		yield return www;
		
		// Defers the result to Loom's main-thread queue instead of invoking the callback directly
		// from the coroutine.
		Loom.QueueOnMainThread(()=> {
			// On failure the callback receives the error text in place of the body, so handlers
			// must check the status before parsing.
			if (www.isDone && string.IsNullOrEmpty(www.error))
			{
				if (callback != null)
					callback(true, www.text);
			}
			else
			{
				if (callback != null)
					callback(false, www.error);
			}
		});
	}
	#endregion
}
