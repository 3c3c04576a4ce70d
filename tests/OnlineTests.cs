/*
 * Tests starts with the network on, where the game reads the campaign, ad-setting, notice and
 * review-flag documents that Api writes over the defaults. The tests check what lands in
 * GlobalStatic, which buttons and dialogs are active, and the printed lines. All of these starts
 * end on the main menu, even when the server finds nothing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OnlineTests : GameTest
{
	[Fact]
	public void OnlineStartBringsTheCampaignAdSettingsAndNoticeThenOpensTheMenu ()
	{
		Start (false, Api ("campaign.json", CampaignJson (Window (-1, 1)),
			"ad_setting_android.json", "{\"ad_setting\":[{\"name\":\"game_clear_and_over\",\"setting\":[{\"nend_rectangle\":3,\"admob_intersticial\":\"0\"}]}]}"));
		Assert.Equal ("1.MainMenu", Scene);
		Assert.True (Active ("btCampaign"));
		Assert.Equal ("line 1\nline 2", GlobalStatic.campaignInfo.text);
		var ratios = GlobalStatic.adsConfig.settings.Single ().adsInfo;
		Assert.Equal (new[] { "nend_rectangle:3", "admob_intersticial:0" }, ratios.Select (d => d.ads_type + ":" + d.ratio));
		Assert.True (Printed ("DailyNotifyPlugin.SetNotifyAppearance(ねこが待ってるよ, 今日も迷路で遊ぼう！)"));
	}

	[Theory]
	[InlineData ("2026/01/01")]
	[InlineData ("past")]
	public void ACampaignOutsideItsWindowOrMalformedHidesTheButton (string appliable)
	{
		// A single date without a `~` range, or a window that ended two days ago, is still stored,
		// but hides the button.
		Start (false, Api ("campaign.json", CampaignJson (appliable == "past" ? Window (-3, -2) : appliable)));
		Assert.Equal ("1.MainMenu", Scene);
		Assert.NotNull (GlobalStatic.campaignInfo);
		Assert.False (Active ("btCampaign"));
	}

	[Theory]
	[InlineData (null)]
	[InlineData ("{\"campaign\":[]}")]
	public void AnUnreachableServerOrNoRunningCampaignStillOpensTheMenu (string campaign)
	{
		// Without Api, apiFolder is never created, so the server answers 404 to every request. The
		// status line prints False only in that case.
		Start (false, campaign == null ? apiFolder : Api ("campaign.json", campaign));
		Assert.Equal ("1.MainMenu", Scene);
		Assert.Equal (campaign == null, Printed ("Status: 'False'"));
		Assert.Null (GlobalStatic.campaignInfo);
	}

	[Fact]
	public void ANoticeWithoutContentsUsesTheAppNameAsTitle ()
	{
		Start (false, Api ("notice.json", "{\"notice\":[{\"title\":\"Come back\",\"contents\":\"\"}]}"));
		// An empty contents field puts the app name in the title and the notice title in the body.
		Assert.True (Printed ("DailyNotifyPlugin.SetNotifyAppearance(" + AppConfig.Instance.AppName + ", Come back)"));
		NotificationHandler.Instance.RegisterNotification ();
		Assert.True (Printed ("[Notification] scheduled 1000 'Notification' 'Here is local notification' in 10 s"));
	}

	[Theory]
	[InlineData ("false", "dialougePanelRating")]
	[InlineData ("true", "dialougePanel")]
	public void TheReviewFlagChoosesTheDialogThatUnlocksMedium (string isExamination, string dialog)
	{
		Start (false, Api ("checkExaminationFlag.json", "{\"versions\":[{\"version\":\"1.0.0\",\"isExamination\":\"" + isExamination + "\"}]}"),
			"btStartGame", "btMediumLock");
		// The review flag inverts into isVerification. "false" leads to the rating dialog, "true"
		// to the share dialog.
		Assert.Equal (isExamination == "false", GlobalStatic.isVerification);
		Assert.True (Active (dialog));
		Assert.False (Active (dialog == "dialougePanel" ? "dialougePanelRating" : "dialougePanel"));
	}
}
