/*
 * Drives a rewarded video ad through APUnityPlugin and reports results through two callbacks. Init
 * defers InitVideoAds. A first success then runs InitVideoAdSuccess, PrepareAdDelegate and
 * prepareAdSuccess, which resets the retry budget and loads a trigger. LoadTriggerSuccess stores
 * the parsed response in videoInfo and raises onInitVideo(true), while a failure at any step
 * raises onInitVideo(false). PlayVideoAds reads videoInfo, so it belongs after onInitVideo(true),
 * and it reports the play outcome to the Action it was given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Applipromotion : MonobehavourSingleton<Applipromotion>
{
	/// <summary>
	/// Signature of onInitVideo; status is true once a trigger has loaded, and false when init,
	/// prepare or the last trigger retry failed.
	/// </summary>
	public delegate void ApplipromotionDelegateCallback(bool status);

	/// <summary>
	/// Retry budget that prepareAdSuccess restores before each fresh trigger load.
	/// </summary>
	private const int DEFAULT_RETRIGGER = 3;

	/// <summary>
	/// Set only by InitVideoAdSuccess and cleared on init failure; while true, InitVideoAds skips
	/// native init and goes straight to reloading the trigger.
	/// </summary>
	private bool wasInit;

	/// <summary>
	/// Parsed trigger response from LoadTriggerSuccess; stays null until a load succeeds and is the
	/// source of the trigger URL, key and creative id that PlayVideoAds sends.
	/// </summary>
	private Dictionary<string, string> videoInfo;

	/// <summary>
	/// Counts down in LoadTriggerFailure. Starting from 3, failures take it to 2, 1, 0 and -1, each
	/// followed by a retry, so one load plus four retries run before onInitVideo(false).
	/// </summary>
	private int TriggerCount = DEFAULT_RETRIGGER;

	/// <summary>
	/// Completion callback of the latest PlayVideoAds call; each call overwrites it, so only the
	/// most recent caller hears the result.
	/// </summary>
	private Action<bool> onFinishVideo;

	public event ApplipromotionDelegateCallback onInitVideo;

	protected override void Init()
	{
		Loom.QueueOnMainThread(delegate
		{
			InitVideoAds();
		});
	}

	public void Start()
	{
	}

	/// <summary>
	/// Opens the promotion wall on its own; it does not touch the video state or callbacks.
	/// </summary>
	public void SuggestionApp()
	{
		APUnityPluginSetting setting = new APUnityPluginSetting();
		setting.setParam(APUnityPluginSetting.iOSAppkey, "YOUR_IOS_APP_KEY");
		setting.setParam(APUnityPluginSetting.onStatusArea, true);
		setting.setParam(APUnityPluginSetting.orientation, "UIInterfaceOrientationPortrait");
		setting.setParam(APUnityPluginSetting.isClose, true);
		setting.setParam(APUnityPluginSetting.AndroidAppKey, "YOUR_ANDROID_APP_KEY");
		APUnityPlugin.ShowAppliPromotionWall(setting);
	}

	public void InitVideoAds()
	{
		// Repeat calls after a successful init skip native init and jump to prepareAdSuccess,
		// which resets TriggerCount and loads a new trigger.
		if (!wasInit)
		{
			APUnityPluginSetting setting = new APUnityPluginSetting();
			// The plugin is told by name which GameObject to report back to.
			setting.setParam(APUnityPluginSetting.callbackInitVideoAdObject, gameObject.name);
			setting.setParam(APUnityPluginSetting.iOSVideoAdAppkey, "YOUR_IOS_VIDEO_AD_APP_KEY");
			setting.setParam(APUnityPluginSetting.AndroidVideoAdAppKey, "YOUR_ANDROID_VIDEO_AD_APP_KEY");
			APUnityPlugin.InitVideoAdd(setting, InitVideoAdSuccess, InitVideoAdFailure);
		}
		else
		{
			prepareAdSuccess();
		}
	}

	private void InitVideoAdSuccess()
	{
		// Marked before the prepare step runs, so a later InitVideoAds skips init even if prepare
		// then fails.
		wasInit = true;
		Debug.Log("Success InitVideoAdCallback On Unity");
		Loom.QueueOnMainThread(delegate
		{
			APUnityPluginSetting setting = new APUnityPluginSetting();
			setting.setParam(APUnityPluginSetting.callbackPrepareAdDelegateObject, gameObject.name);
			APUnityPlugin.PrepareAdDelegate(setting, prepareAdSuccess, prepareAdFailure);
		});
	}

	private void InitVideoAdFailure(string initError)
	{
		// Leaves init undone so the next InitVideoAds tries native init again.
		wasInit = false;
		Debug.Log("Fail InitVideoAdCallback On Unity. msg => " + initError);
		DispatchInitVideo(false);
	}

	private void prepareAdSuccess()
	{
		Debug.Log("Success PrepareAdCallback On Unity");
		Loom.QueueOnMainThread(delegate
		{
			// Reset here so every prepare or re-init starts with the full retry budget.
			TriggerCount = DEFAULT_RETRIGGER;
			LoadTriggerVideo();
		});
	}

	private void prepareAdFailure(string prepareError)
	{
		Debug.Log("Fail prepareAdFailure On Unity. msg => " + prepareError);
		DispatchInitVideo(false);
	}

	private void DispatchInitVideo(bool status)
	{
		Loom.QueueOnMainThread(delegate
		{
			// The event may have no subscribers; with none, the status is dropped.
			if (onInitVideo != null)
			{
				onInitVideo(status);
			}
		});
	}

	private void DispatchPlayVideo(bool status)
	{
		Loom.QueueOnMainThread(delegate
		{
			if (onFinishVideo != null)
			{
				onFinishVideo(status);
			}
		});
	}

	private void LoadTriggerVideo()
	{
		Loom.QueueOnMainThread(delegate
		{
			APUnityPluginSetting setting = new APUnityPluginSetting();
			setting.setParam(APUnityPluginSetting.iOSVideoAdTriggerKey, "YOUR_IOS_VIDEO_AD_TRIGGER_KEY");
			setting.setParam(APUnityPluginSetting.AndroidVideoAdTriggerKey, "YOUR_ANDROID_VIDEO_AD_TRIGGER_KEY");
			setting.setParam(APUnityPluginSetting.callbackLoadTriggerObject, gameObject.name);
			APUnityPlugin.LoadTrigger(setting, LoadTriggerSuccess, LoadTriggerFailure);
		});
	}

	private void LoadTriggerSuccess(string responseText)
	{
		Debug.Log("Success LoadTriggerCallback On Unity");
		// Overwrites any earlier trigger data, so PlayVideoAds uses the latest loaded trigger.
		videoInfo = APUnityPlugin.parseObjectToDictionary(responseText);
		DispatchInitVideo(true);
	}

	private void LoadTriggerFailure(string loadTriggerError)
	{
		Debug.Log("Fail LoadTriggerCallback On Unity. msg => " + loadTriggerError);
		// Retries while the counter is still zero or above; the decrement happens before the retry
		// is queued.
		if (TriggerCount >= 0)
		{
			TriggerCount--;
			LoadTriggerVideo();
		}
		else
		{
			DispatchInitVideo(false);
		}
	}

	public void PlayVideoAds(Action<bool> onFinishVideo)
	{
		this.onFinishVideo = onFinishVideo;
		// These read videoInfo, so a call before onInitVideo(true) passes whatever videoInfo
		// holds, which is null at first.
		string triggerUrl = APUnityPlugin.getTriggerUrl(videoInfo);
		string triggerKey = APUnityPlugin.getTriggerKey(videoInfo);
		string creativeId = APUnityPlugin.getCreativeId(videoInfo);
		// A new user id is generated on each play and sent for both platforms.
		string userId = APUnityPlugin.CreateRegisteredUserId(15);
		Debug.Log(string.Format("PlayVideoAds: imageUrl='{0}, triggerKey='{1}', creativeId={2}, userId={3}", triggerUrl, triggerKey, creativeId, userId));
		APUnityPluginSetting setting = new APUnityPluginSetting();
		setting.setParam(APUnityPluginSetting.iOSVideoAdTriggerKey, triggerKey);
		setting.setParam(APUnityPluginSetting.iOSVideoAdCreativeId, creativeId);
		setting.setParam(APUnityPluginSetting.iOSVideoAdUserId, userId);
		setting.setParam(APUnityPluginSetting.iOSVideoAdSecretKey, "YOUR_IOS_VIDEO_AD_SECRET_KEY");
		setting.setParam(APUnityPluginSetting.AndroidVideoAdTriggerKey, triggerKey);
		setting.setParam(APUnityPluginSetting.AndroidVideoAdCreativeId, creativeId);
		setting.setParam(APUnityPluginSetting.AndroidVideoAdUserId, userId);
		setting.setParam(APUnityPluginSetting.AndroidVideoAdSecretKey, "YOUR_ANDROID_VIDEO_AD_SECRET_KEY");
		setting.setParam(APUnityPluginSetting.callbackOnTriggerClickObject, gameObject.name);
		// Requests end-card events, which arrive at VideoAdEndcardClose and VideoAdEndcardFailure.
		setting.setParam(APUnityPluginSetting.isReceiveEndcardEventNotification, true);
		APUnityPlugin.OnTriggerClick(setting, VideoAdPlaySuccess, VideoAdPlayFailure, VideoAdEndcardClose, VideoAdEndcardFailure);
	}

	private void VideoAdPlaySuccess(string responseText)
	{
		Dictionary<string, string> reward = APUnityPlugin.parseObjectToDictionary(responseText);
		string rewardAmount;
		// TryGetValue sets the out value to null when the key is missing. The reward fields are
		// only logged.
		reward.TryGetValue("RewardAmount", out rewardAmount);
		string rewardUnit;
		reward.TryGetValue("RewardUnit", out rewardUnit);
		string userId;
		reward.TryGetValue("USERID", out userId);
		string rewardText = string.Format("RewardAmount='{0}', RewardUnit='{1}', USERID='{2}'", rewardAmount, rewardUnit, userId);
		Debug.Log("VideoAdPlaySuccess: " + rewardText);
		// Only this path reports true to the play callback; every other outcome reports false.
		DispatchPlayVideo(true);
	}

	private void VideoAdPlayFailure(string playVideoFailureMessage)
	{
		Debug.Log("Fail VideoAdPlayFailure On Unity. msg => " + playVideoFailureMessage);
		DispatchPlayVideo(false);
	}

	private void VideoAdEndcardClose()
	{
		Debug.Log("VideoAdEndcardClose On Unity");
		// Closing the end card is reported as false, the same as a failure.
		DispatchPlayVideo(false);
	}

	private void VideoAdEndcardFailure(string playVideoAdEndcardFailureMessage)
	{
		Debug.Log("Endcard close is failure On Unity. msg => " + playVideoAdEndcardFailureMessage);
		DispatchPlayVideo(false);
	}
}
