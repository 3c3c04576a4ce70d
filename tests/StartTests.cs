/*
 * Tests the save text and the first start offline. The save slots survive a round trip as text. An
 * offline start reaches the main menu with three easy levels open, medium and hard locked, and the
 * ranking service signed in.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void SaveTextKeepsEachSlotAndAShortTextLeavesTheRestOpen ()
	{
		var save = new GameObject ("save").AddComponent<SaveLoadmanager> ();
		var slots = Enumerable.Repeat (-1, 100).ToArray ();
		slots[0] = 1;
		slots[1] = 0;
		Assert.Equal (slots, save.stringToIntArray (save.IntArrayToString (slots)));
		// Slots beyond a short text come back as 0, which is open.
		Assert.Equal (new[] { -1, 1, 0, 0 }, save.stringToIntArray ("-1 1 ").Take (4));
	}

	[Fact]
	public void OfflineStartOpensTheMainMenuWithTheFirstEasyLevelsOpen ()
	{
		Start (true);
		Assert.Equal ("1.MainMenu", Scene);
		Assert.Equal (SceneType.MainMenu, SceneHandler.Instance.CurrentScene);
		// A fresh save opens easy levels 1 to 3 and locks the rest.
		Assert.Equal (new[] { 0, 0, 0, -1 }, SaveLoadmanager.easyInformation.Take (4));
		Assert.True (GlobalStatic.lockMedium && GlobalStatic.lockHard);
		Assert.True (Kayac.Lobi.SDK.LobiCoreBridge.IsSignedIn ());
	}

	[Fact]
	public void TheMenuWalkReachesTheMazeWithFortySeconds ()
	{
		Start (true, null, "btStartGame", "btEasy");
		Assert.Equal ("3.LevelSelect", Scene);
		Click ("Level 1");
		Assert.Equal ("4.Countdown", Scene);
		Player.Wait (4);
		Assert.Equal ("5.GameScene", Scene);
		Assert.Equal (40f, Find<GameSceneManager> ().timerSlider.maxValue);
	}
}
