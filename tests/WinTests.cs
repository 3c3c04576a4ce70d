/*
 * Tests winning levels. Each test writes a save, plays a level offline or with Api documents, and
 * steers to the goal with WalkToGoal. The 2.5-second wait then lets the win scene load. The tests
 * check the updated slots in memory and in the prefs file, the mode locks, the count_clear ranking
 * score, the win screen's buttons, and the level icons afterward.
 */
using System.IO;
using System.Linq;
using Kayac.Lobi.SDK;
using NendUnityPlugin.AD;
using UnityEngine;
using Xunit;

public class WinTests : GameTest
{
	/// <summary>
	/// Builds `count` cleared slots followed by the given states; for example, Cleared (4, 0) gives
	/// 1 1 1 1 0.
	/// </summary>
	static int[] Cleared (int count, params int[] then) { return Enumerable.Repeat (1, count).Concat (then).ToArray (); }

	[Fact]
	public void TheGoalWinsSavesTheClearAndOpensTheNextThreeLevels ()
	{
		var manager = Play (true, null, "btEasy", 1);
		WalkToGoal ();
		Assert.True (GameSceneManager.isWinner && !Active ("analogController"));
		Assert.Equal ("additionalFX3", GameObject.Find ("additionalSource").GetComponent<AudioSource> ().clip.name);
		Assert.True (manager.darkAura.GetComponent<Animator> ().GetBool ("WinTrigger"));
		Player.Wait (2.5f);
		Assert.Equal (new[] { "5.GameScene", "6.WinScene" }, Engine.LoadedScenes);
		// Clearing level 1 marks it 1 and opens level 4, so levels 2 to 4 are open.
		Assert.Equal (new[] { 1, 0, 0, 0, -1 }, SaveLoadmanager.easyInformation.Take (5));
		Assert.Contains ("\"EASY_MAP_KEY\":\"1 0 0 0 -1 ", File.ReadAllText (prefsFile));
		Assert.Equal (1, LobiRankingAPIBridge.scores["count_clear"]);
		Assert.True (Printed ("SendRankingCallback succeeded"));
		Assert.True (Find<NendAdIcon> ().shown);
		// The ad's top margin is printed as 0.53 of the screen height.
		Assert.True (Printed ("marginTop=" + (Screen.height * 0.53f)));
	}

	[Fact]
	public void TwentyMediumClearsOpenHardMode ()
	{
		Save (null, Cleared (19, 0));
		Play (true, null, "btMedium", 20);
		WalkToGoal ();
		Player.Wait (2.5f);
		// The twentieth medium clear unlocks hard mode and opens its first three levels in the
		// saved file.
		Assert.False (GlobalStatic.lockHard);
		Assert.Contains ("\"HARD_MAP_KEY\":\"0 0 0 -1 ", File.ReadAllText (prefsFile));
		Assert.Equal (20, LobiRankingAPIBridge.scores["count_clear"]);
	}

	[Theory]
	[InlineData (99, 102)]
	[InlineData (100, 103)]
	public void TheLastLevelsStillReachTheRanking (int level, int count)
	{
		Save (new[] { 1, 1, 0 }, Cleared (level - 1, 0), new[] { 1, 0, 0 });
		Play (true, null, "btMedium", level);
		WalkToGoal ();
		Player.Wait (2.5f);
		// count_clear counts every cleared slot across the three modes. For level 99 that is 2
		// easy, 99 medium and 1 hard, making 102. For level 100 it is 2, 100 and 1, making 103.
		Assert.Equal (count, LobiRankingAPIBridge.scores["count_clear"]);
		// Only the last level shows no next-level button.
		Assert.Equal (level == 100, !Active ("btNextLevel"));
		Assert.All (SaveLoadmanager.mediumInformation.Take (100), state => Assert.NotEqual (-1, state));
	}

	[Fact]
	public void WinButtonsGoOnShareAndShowTheCampaignOnEveryFifthLevel ()
	{
		Save (Cleared (4, 0));
		Play (false, Api ("campaign.json", CampaignJson (Window (-1, 1))), "btEasy", 5);
		WalkToGoal ();
		Player.Wait (2.5f);
		Click ("btCampaign");
		// Clearing level 5 offers the campaign. Clearing level 6 does not, as checked after the
		// second win.
		Assert.True (Active ("campaignPanel") && !Find<NendAdIcon> ().shown);
		Click ("btHideCampaign");
		Assert.True (!Active ("campaignPanel") && Find<NendAdIcon> ().shown);
		Click ("btTwitter");
		Assert.True (Printed ("text=" + System.Net.WebUtility.UrlEncode ("ふつう 5 ステージをクリア! #激ムズ！" + AppConfig.Instance.AppName + " http://share.example/game")));
		Click ("btNextLevel");
		Assert.Equal ("4.Countdown", Scene);
		Assert.Equal (6, GlobalStatic.currentLevel);
		Player.Wait (4);
		WalkToGoal ();
		Player.Wait (2.5f);
		Assert.False (Active ("btCampaign"));
		Click ("btMapSelect");
		Assert.Equal ("3.LevelSelect", Scene);
		// Cleared level 6 shows coinSprite2, and level 9, opened by that win, shows coinSprite1.
		Assert.Equal ("coinSprite2", GameObject.Find ("Level 6").GetComponent<MapIcon> ().coinImage.sprite.name);
		Assert.Equal ("coinSprite1", GameObject.Find ("Level 9").GetComponent<MapIcon> ().coinImage.sprite.name);
		Click ("btBack");
		Click ("btBack");
		Assert.Equal ("1.MainMenu", Scene);
	}

	[Fact]
	public void ProgressSurvivesARestart ()
	{
		Save (new[] { 0, 0, 0 }, new[] { 0, 0, 0 });
		Play (true, null, "btEasy", 1);
		WalkToGoal ();
		Player.Wait (2.5f);
		Click ("btMainMenu");
		Assert.Equal ("1.MainMenu", Scene);
		// The in-memory easy slots are wiped, so the checks after the restart can only pass if the
		// state was loaded from the file.
		SaveLoadmanager.easyInformation = new int[100];
		Start (true, null, "btStartGame");
		// Saved open medium slots lift the medium lock, while hard, with no open slot, stays
		// locked.
		Assert.False (Active ("btMediumLock"));
		Assert.True (Active ("btHardLock"));
		Click ("btEasy");
		Assert.Equal ("coinSprite2", GameObject.Find ("Level 1").GetComponent<MapIcon> ().coinImage.sprite.name);
		Assert.Equal (new[] { 1, 0, 0, 0, -1 }, SaveLoadmanager.easyInformation.Take (5));
	}
}
