/*
 * Tests the menu scenes. Each test starts the game through GameTest.Start with a list of button
 * names, and each click waits one second. The tests then check the loaded scene names, sprite
 * names read through Sprite, GlobalStatic flags and the saved prefs file. Share, store, ranking
 * and ad calls are checked by the lines the engine printed. Online tests put their campaign or
 * settings documents in place through Api before starting.
 */
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using NendUnityPlugin.AD;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// GameObject.Find returns null for a missing or inactive object, so this throws instead of
	/// returning a name.
	/// </summary>
	static string Sprite (string name) { return GameObject.Find (name).GetComponent<Image> ().sprite.name; }

	[Fact]
	public void TheSoundToggleSwitchesTheVolumeAndItsImage ()
	{
		// The first toggle mutes: the volume goes to 0 and the image to volumeToggle0. A second
		// toggle restores volume 1 and volumeToggle1.
		Start (true, null, "btSoundToggle");
		Assert.Equal (0f, GlobalStatic.soundVolume);
		Assert.Equal ("volumeToggle0", Sprite ("imageSoundToggle"));
		Click ("btSoundToggle");
		Assert.Equal (1f, GlobalStatic.soundVolume);
		Assert.Equal ("volumeToggle1", Sprite ("imageSoundToggle"));
	}

	[Fact]
	public void TheCampaignPanelShowsTheCampaignAndTweetsIt ()
	{
		// The campaign window runs from a day before now to a day after, so the campaign is
		// current.
		Start (false, Api ("campaign.json", CampaignJson (Window (-1, 1))), "btCampaign");
		var view = Find<CampaignView> ();
		// Date and deadline are shown behind their labels; title, text and dialog are shown as
		// given.
		Assert.Equal (new[] { "T", "line 1\nline 2", "応募期間 : D", "締切 : E", "G" }, new[] { view.title, view.text, view.date, view.deadline, view.dialougue }.Select (t => t.text));
		Assert.Equal (new Vector2 (500, 280).ToString (), view.mainPanel.rectTransform.sizeDelta.ToString ());
		// The Nend icon is hidden while the campaign panel is open and shown again once it is
		// hidden.
		Assert.False (Find<NendAdIcon> ().shown);
		Click ("btShareCampaign");
		// The tweet text ends in eight digits wrapped in URL-encoded square brackets.
		Assert.Matches ("intent/tweet\\?text=.*%5B\\d{8}%5D", Engine.Lines.Last (l => l.StartsWith ("[Application] OpenURL")));
		Click ("btHideCampaign");
		Assert.False (Active ("campaignGroup"));
		Assert.True (Find<NendAdIcon> ().shown);
	}

	[Fact]
	public void SharesRunAfterTheClickSoundAndTwitterFallsBackToTheWeb ()
	{
		Start (true);
		Engine.Click ("btFacebook");
		Engine.Step ();
		// Right after the click and one step, no share has been printed. It only runs within the
		// next half second.
		Assert.False (Printed ("[Share]"));
		Player.Wait (0.5f);
		var text = UnitySocialSharing.Instance.sharedText;
		// The shared text is a fixed phrase, a hashtag made from an app name without spaces, and
		// the common app URL.
		Assert.Matches ("^ハマる、かわいいねこの迷路ゲーム #激ムズ！\\S+ " + Regex.Escape (AppConfig.APPLICATION_URL_COMMON) + "$", text);
		Assert.True (Printed ("[Share] intent 'SHARE FACEBOOK CAPTION' '" + text + "' package 'facebook.katana'"));
		Click ("btTwitter");
		// Twitter opens the web intent URL with the same text URL-encoded and lang=en.
		Assert.True (Printed ("[Application] OpenURL http://twitter.com/intent/tweet?text=" + WebUtility.UrlEncode (text) + "&lang=en"));
	}

	[Fact]
	public void RankingAppWallPopupAndStartButtons ()
	{
		Start (true, null, "btRanking", "btSuggestionApps");
		Assert.True (Printed ("[i-mobile] show YOUR_TEXT_POPUP_SPOT_ID"));
		Assert.True (Printed ("[Java] com.unity3d.player.UnityPlayer.currentActivity.Ranking()"));
		Assert.True (Printed ("[AppliPromotion] ShowAppliPromotionWall"));
		Click ("btStartGame");
		Assert.Equal ("2.ModeSelect", Scene);
	}

	[Fact]
	public void ModeButtonsSetTheStageAndBackButtonsReturn ()
	{
		Start (true, null, "btStartGame", "btHard");
		// Hard sets stage 3, and the level select shows StageSprite2.
		Assert.Equal (3, GlobalStatic.currentStage);
		Assert.Equal ("3.LevelSelect", Scene);
		Assert.Equal ("StageSprite2", Sprite ("StageImage"));
		Click ("btBack");
		Assert.Equal ("2.ModeSelect", Scene);
		Click ("btBack");
		Assert.Equal ("1.MainMenu", Scene);
	}

	[Fact]
	public void AShareFromTheLockDialogUnlocksMediumAndTheHardPanelCloses ()
	{
		Start (true, null, "btStartGame");
		// On a fresh save, both the medium and hard modes are locked.
		Assert.True (Active ("btMediumLock") && Active ("btHardLock"));
		Click ("btMediumLock");
		Assert.True (Active ("dialougePanel"));
		Click ("btFacebook");
		Assert.Equal (new[] { 0, 0, 0, -1 }, SaveLoadmanager.mediumInformation.Take (4));
		// The unlock opens the first three medium slots and is already written to the prefs file.
		Assert.Contains ("\"MEDIUM_MAP_KEY\":\"0 0 0 -1 ", System.IO.File.ReadAllText (prefsFile));
		Assert.False (Active ("btMediumLock") || Active ("dialougePanel"));
		Click ("btHardLock");
		Assert.True (Active ("hardLockPanel"));
		Click ("btCancle2");
		Assert.False (Active ("hardLockPanel"));
	}

	[Fact]
	public void RateMeOpensTheStoreAndUnlocksMedium ()
	{
		// Here the medium lock offers the rating dialog. Rating opens the Android store URL and
		// clears lockMedium.
		Start (false, null, "btStartGame", "btMediumLock", "btRateMe");
		Assert.Contains ("[Application] OpenURL " + AppConfig.APPLICATION_URL_ANDROID, Engine.Lines);
		Assert.False (GlobalStatic.lockMedium);
		Assert.False (Active ("btMediumLock") || Active ("dialougePanelRating"));
	}

	[Fact]
	public void ArrowsAndSwipesPageOneToFourAndNoFurther ()
	{
		Start (true, null, "btStartGame", "btEasy");
		for (int i = 0; i < 4; i++)
			Click ("btRightArrow");
		// Four right arrows end on page four: dot index 3, with the panel at x -870.
		Assert.Equal ("dotSprite1", Sprite ("dotImage3"));
		Assert.Equal ("arrowSprite2", Sprite ("arrowImage1"));
		Assert.Equal (-870f, Find<MapSelectionScene> ().mapPanel.rectTransform.localPosition.x);
		// A swipe toward larger x over 0.4 of the screen width, held half a second, goes back one
		// page.
		Swipe (0.3f, 0.7f, 0.5f, 0.5f);
		Assert.Equal ("dotSprite1", Sprite ("dotImage2"));
		// None of the next three swipes turns the page: one is held 0.01 s, one covers 0.02 of the
		// width, and one starts at 0.1.
		Swipe (0.3f, 0.7f, 0.5f, 0.01f);
		Swipe (0.5f, 0.52f, 0.5f, 0.5f);
		Swipe (0.1f, 0.7f, 0.5f, 0.5f);
		Assert.Equal ("dotSprite1", Sprite ("dotImage2"));
		for (int i = 0; i < 4; i++)
			Click ("btLeftArrow");
		// Four left arrows from page three stop at page one; the extra clicks change nothing.
		Assert.Equal ("dotSprite1", Sprite ("dotImage0"));
		Assert.Equal ("arrowSprite0", Sprite ("arrowImage0"));
	}

	/// <summary>
	/// Presses, holds for the given seconds, jumps the press to toX for a single step, releases,
	/// and waits a second for the page to settle.
	/// </summary>
	static void Swipe (float fromX, float toX, float y, float seconds)
	{
		Input.Press (fromX, y);
		Player.Wait (seconds);
		Input.Press (toX, y);
		Engine.Step ();
		Input.Release ();
		Player.Wait (1);
	}

	[Fact]
	public void IconsShowTheSaveAndOnlyOpenOnesStartTheCountdown ()
	{
		Save (new[] { 1, 0, 0, 0, 1 }, null, new[] { 0, 0, 0 });
		Start (true, null, "btStartGame", "btEasy");
		var coins = new[] { 1, 4, 5, 6, 10 }.Select (level => GameObject.Find ("Level " + level).GetComponent<MapIcon> ().coinImage.sprite.name);
		// Easy levels 1, 4, 5, 6 and 10, in states 1, 0, 1, -1 and -1, show these coin sprites.
		Assert.Equal (new[] { "coinSprite2", "coinSprite1", "coinSprite5", "coinSprite0", "coinSprite3" }, coins);
		Assert.True (Active ("Level 6/lockImage") && !Active ("Level 4/lockImage"));
		Click ("btBack");
		Click ("btHard");
		// Hard level 4 is still -1, so clicking it leaves the level select. Open level 2 starts
		// the countdown with 20 seconds set.
		Click ("Level 4");
		Assert.Equal ("3.LevelSelect", Scene);
		Click ("Level 2");
		Assert.Equal ("4.Countdown", Scene);
		Assert.Equal (2, GlobalStatic.currentLevel);
		Assert.Equal (20f, GlobalStatic.currentTimer);
	}

	[Fact]
	public void TheCountdownLightsThreeTwoOneThenLoadsTheMaze ()
	{
		Start (true, null, "btStartGame", "btEasy");
		Engine.Click ("Level 1");
		Player.Wait (0.5f);
		var numbers = Find<CountDown> ().number;
		var lit = new System.Collections.Generic.List<string> ();
		for (int second = 0; second < 3; second++) {
			Player.Wait (1);
			// Each number image is read as 1 when white and 0 otherwise. One more number lights
			// each second, from the last to the first.
			lit.Add (string.Concat (numbers.Select (n => n.color == Color.white ? "1" : "0")));
		}
		Assert.Equal (new[] { "001", "011", "111" }, lit);
		Assert.True (GameObject.Find ("Countdown Audio").GetComponent<AudioSource> ().isPlaying);
		Player.Wait (1.5f);
		Assert.Equal ("5.GameScene", Scene);
	}
}
