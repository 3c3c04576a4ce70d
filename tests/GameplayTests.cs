/*
 * Tests the maze scene. Each test reaches the maze through GameTest.Play, starting from a fresh
 * save or one written by Save. It then drives the cat with Input presses, lets time pass with
 * Player.Wait or single Engine.Step calls, and reads scene objects, GameSceneManager fields and
 * the lines the engine printed. Positions are checked against the level files, timers against the
 * 40-second start, and ads and shares against the printed lines. The tests run one at a time
 * because GameTest turns off xUnit parallelization and the game keeps its state in statics such as
 * GameSceneManager.isLose and isPause.
 */
using System;
using System.Linq;
using NendUnityPlugin.AD;
using UnityEngine;
using Xunit;

public class GameplayTests : GameTest
{
	static Vector3 At (string tag) { return GameObject.FindGameObjectWithTag (tag).transform.position; }

	/// <summary>
	/// Takes the game object behind every component the engine reports and removes duplicates,
	/// since one object can carry several components. It then keeps exact name matches, so
	/// instantiated prefabs are looked up with their "(Clone)" suffix.
	/// </summary>
	static GameObject[] Named (string name) { return Engine.Components ().Select (c => c.gameObject).Distinct ().Where (g => g.name == name).ToArray (); }

	[Fact]
	public void TheMazeStandsWhereTheLevelFilePutsItAndWallEndsAreSmoothed ()
	{
		var manager = Play (true, null, "btEasy", 1);
		// The stage label is the mode's text followed by the level number; btEasy shows as ふつう.
		Assert.Equal ("ふつう 1", manager.stageInformation.text);
		Assert.Equal (24, Named ("bushWall(Clone)").Length);
		Assert.Equal (new Vector3 (1, -3, 0), At ("Goal"));
		Assert.Equal (new Vector3 (3, -1, 0), At ("Fish"));
		Assert.Equal (new Vector3 (5, -1, 0), At ("Coffee"));
		Assert.Equal (new Vector3 (1, -1, -2), At ("Player"));
		// Exactly one wall piece in this maze has a CircleCollider2D: the rounded wall end at
		// (4,-2). It has no BoxCollider2D, and a "Dummy" object sits half a cell to its left.
		var rounded = Named ("bushWall(Clone)").Where (w => w.GetComponent<CircleCollider2D> () != null).ToArray ();
		Assert.Equal (new Vector3 (4, -2, 0), rounded.Single ().transform.position);
		Assert.Null (rounded[0].GetComponent<BoxCollider2D> ());
		Assert.Equal (new Vector3 (3.5f, -2, 0), Named ("Dummy").Single ().transform.position);
	}

	/// <summary>
	/// Levels 25, 26, 51 and 76 pick the theme. Saving 0 in all 100 easy slots opens every level,
	/// so each level button can be clicked.
	/// </summary>
	[Theory]
	[InlineData (25, "bushWall", "sandBackground")]
	[InlineData (26, "cardCollider", "cardBackground")]
	[InlineData (51, "rockWall", "grassBackground")]
	[InlineData (76, "brickWall", "brickBackground")]
	public void TheThemeFollowsTheLevel (int level, string wall, string background)
	{
		Save (Enumerable.Repeat (0, 100).ToArray ());
		Play (true, null, "btEasy", level);
		Assert.NotNull (GameObject.Find (background + "(Clone)"));
		// The card theme splits its walls over four prefabs, cardCollider0 to cardCollider3. In
		// this maze they hold 12, 4, 8 and 0 pieces. The other themes place 24 pieces of a single
		// wall, as level 1 does.
		if (wall != "cardCollider")
			Assert.Equal (24, Named (wall + "(Clone)").Length);
		else
			Assert.Equal (new[] { 12, 4, 8, 0 }, Enumerable.Range (0, 4).Select (i => Named (wall + i + "(Clone)").Length));
	}

	[Fact]
	public void MediumLevelsBelowNinetyNineReadTheirFilesInReverse ()
	{
		Save (null, Enumerable.Repeat (0, 100).ToArray ());
		Play (true, null, "btMedium", 1);
		// Medium level 1 loads Stage-98, while level 99 loads its own Stage-99. The second Play
		// starts the game again, so both levels are checked in one test.
		Assert.Equal ("Stage-98", Find<MapCreator> ().textFile.name);
		Play (true, null, "btMedium", 99);
		Assert.Equal ("Stage-99", Find<MapCreator> ().textFile.name);
	}

	[Fact]
	public void TheStickSteersTheCatUntilAWallAndReleaseStopsIt ()
	{
		Play (true, null, "btEasy", 1);
		var cat = Find<PlayerController> ();
		// A press at this screen point leaves the cat where it started, so that way is closed from
		// the start cell.
		Input.Press (0.5f, 0.6f);
		Player.Wait (0.5f);
		Input.Release ();
		Player.Wait (0.1f);
		Assert.Equal (new Vector3 (1, -1, -2), cat.transform.position);
		Input.Press (0.8f, 0.2125f);
		Player.Wait (0.2f);
		// The press at (0.8, 0.2125) moves the cat toward larger x. It sets the animator's
		// Direction to 1 and turns arrowRenderer[1] red.
		Assert.True (cat.transform.position.x > 1.3f);
		Assert.Equal (1, cat.catSprite.GetComponent<Animator> ().GetInteger ("Direction"));
		Assert.Equal (Color.red, cat.arrowRenderer[1].color);
		Player.Wait (3);
		// After three more seconds the cat rests against the wall at x 5, within 0.06.
		Assert.InRange (cat.transform.position.x, 5f, 5.06f);
		Input.Release ();
		Player.Wait (1);
		// The velocities are compared as text, so the check only holds at the precision the text
		// shows.
		Assert.Equal (Vector2.zero.ToString (), cat.gameObject.GetComponent<Rigidbody2D> ().velocity.ToString ());
		// Releasing the press recentres the stick knob at (0,0,-2) and turns the arrow white
		// again.
		Assert.Equal (new Vector3 (0, 0, -2), cat.ControllerAnalog.transform.localPosition);
		Assert.Equal (Color.white, cat.arrowRenderer[1].color);
	}

	[Theory]
	[InlineData (0)]
	[InlineData (12)]
	public void AFishAddsTenSecondsUpToTheStartingTime (float waitFirst)
	{
		var manager = Play (true, null, "btEasy", 1);
		Player.Wait (waitFirst);
		var fish = GameObject.FindGameObjectWithTag ("Fish");
		Input.Press (0.8f, 0.2125f);
		float before = 0;
		// Steps one frame at a time until the fish is gone, for at most 120 frames. `before` keeps
		// the timer from the frame before the pickup.
		for (int frame = 0; frame < 120 && fish.activeSelf; frame++) {
			before = manager.timer;
			Engine.Step ();
		}
		// The cap of 40 applies before that frame's countdown. With no wait, the timer is near 40
		// and the fish only refills it to 40. After 12 seconds, a timer of, say, 26.5 becomes 36.5
		// minus one frame.
		Assert.Equal (Math.Min (before + 10, 40) - Engine.FrameTime, manager.timer, 3);
	}

	[Fact]
	public void CoffeeLightsTheAuraForSixSecondsOfUnpausedTime ()
	{
		var manager = Play (true, null, "btEasy", 1);
		var aura = manager.darkAura.GetComponent<Animator> ();
		Input.Press (0.8f, 0.2125f);
		Player.Wait (2);
		Input.Release ();
		Assert.True (aura.GetBool ("OnCoffee"));
		Click ("btPause");
		// The Pause click's one-second wait plus this wait make nine paused seconds. If paused
		// time counted, that would outlast the six-second aura, so the aura still being lit after
		// Continue shows it did not count.
		Player.Wait (8);
		Click ("btContinue");
		Assert.True (aura.GetBool ("OnCoffee"));
		Player.Wait (4.5f);
		Assert.False (aura.GetBool ("OnCoffee"));
	}

	[Fact]
	public void TimeStopsWhilePausedAndRunningOutLoses ()
	{
		var manager = Play (true, null, "btEasy", 1);
		// Only lines printed after this point are searched for ad shows.
		int linesBefore = Engine.Lines.Count;
		Click ("btPause");
		Assert.True (Active ("pauseMenu") && !Active ("analogController") && Find<NendAdIcon> ().shown);
		float paused = manager.timer;
		Player.Wait (5);
		Assert.Equal (paused, manager.timer);
		// In this offline run, pausing prints no show of a rectangle, interstitial or video ad;
		// only the Nend icon appears.
		Assert.DoesNotContain (Engine.Lines.Skip (linesBefore), l => l.StartsWith ("[Nend] rectangleInGame Show") || l.StartsWith ("[Nend] interstitial Show")
			|| l.EndsWith (" Show") && l.StartsWith ("[AdMob]") || l.StartsWith ("[i-mobile] show") || l.EndsWith (" True") && l.StartsWith ("[i-mobile]"));
		Click ("btContinue");
		Assert.True (Active ("analogController") && !Active ("pauseMenu"));
		// The timer text is the rounded remaining seconds followed by a size-20 rich-text unit.
		Assert.Equal (Mathf.RoundToInt (manager.timer) + " <size=20>秒</size>", manager.timerText.text);
		// Waiting out the remaining time plus 0.1 s makes the timer run out.
		Player.Wait (manager.timer + 0.1f);
		Assert.True (Active ("loseMenu") && GameSceneManager.isLose);
		Assert.Equal ("additionalFX0", GameObject.Find ("additionalSource").GetComponent<AudioSource> ().clip.name);
		// Offline, the lose menu offers no video.
		Assert.False (Active ("btWatchAd"));
		Click ("btFacebook");
		// The Facebook share names the level, says it failed, adds the hashtag with the app name
		// and the share link, and targets the facebook.katana package.
		Assert.True (Printed ("'ふつう 1 ステージを失敗! #激ムズ！" + AppConfig.Instance.AppName + " http://share.example/game' package 'facebook.katana'"));
		Click ("btLoseMainMenu");
		Assert.Equal ("1.MainMenu", Scene);
	}

	[Fact]
	public void AVideoAfterLosingAddsTimeByStageAndTheOfferEndsAfterThirtySeconds ()
	{
		Save (null, new[] { 0, 0, 0 });
		var manager = Play (false, null, "btMedium", 1);
		LoseNow ();
		Assert.True (Active ("btWatchAd"));
		// The offer's counter starts at 30 and drops by whole seconds: 5.5 s later it reads 25.
		Assert.Equal ("30", manager.adsTimer.text);
		Player.Wait (5.5f);
		Assert.Equal ("25", manager.adsTimer.text);
		Click ("btWatchAd");
		Assert.True (Active ("resumeMenu") && GameSceneManager.isPause);
		// Watching the video pauses the game behind the resume menu, with about 15 seconds set for
		// medium level 1.
		Assert.InRange (manager.timer, 14.9f, 15f);
		Click ("btContinueWithAds");
		Assert.False (GameSceneManager.isPause || GameSceneManager.isLose);
		LoseNow ();
		Player.Wait (30.5f);
		// After the second loss, 30.5 s of waiting ends the offer, and btWatchAd is gone.
		Assert.True (Active ("loseMenu") && !Active ("btWatchAd"));
		// The lose screen's buttons are called as methods here, not clicked. OnGameLose is then
		// called by hand so the menu button can be used without running the new timer out.
		Find<LoseScene> ().RestartButton ();
		Player.Wait (0.1f);
		Assert.Equal ("5.GameScene", Scene);
		Assert.False (Active ("loseMenu"));
		Find<GameSceneManager> ().OnGameLose ();
		Find<LoseScene> ().MenuButton ();
		Player.Wait (0.1f);
		Assert.Equal ("1.MainMenu", Scene);
	}

	static void LoseNow ()
	{
		// The 3600-frame cap ends the loop even if the game never reports a loss.
		for (int frame = 0; frame < 3600 && !GameSceneManager.isLose; frame++)
			Engine.Step ();
	}

	[Fact]
	public void PauseMenuRestartsAndLeaves ()
	{
		var manager = Play (true, null, "btEasy", 1);
		Player.Wait (3);
		Click ("btPause");
		Click ("btRestart");
		Assert.Equal ("5.GameScene", Scene);
		Assert.NotSame (manager, Find<GameSceneManager> ());
		// A new GameSceneManager starts from 40. The one-second wait inside Click allows the timer
		// to have dropped to 38.9.
		Assert.InRange (Find<GameSceneManager> ().timer, 38.9f, 40f);
		Click ("btPause");
		Click ("btMainMenu");
		Assert.Equal ("1.MainMenu", Scene);
	}

	[Fact]
	public void PausingShowsAdsByTheirRatiosAndTheOverlayClosesThem ()
	{
		// Only nend_rectangle and imobile_intersticial have a nonzero ratio, so across 30 pauses
		// only those two types are printed.
		var settings = "{\"ad_setting\":[{\"name\":\"game_clear_and_over\",\"setting\":[{\"nend_rectangle\":\"1\",\"imobile_intersticial\":\"1\",\"admob_rectangle\":\"0\",\"admob_intersticial\":\"0\",\"nend_intersticial\":\"0\",\"imobile_rectangle\":\"0\"}]}]}";
		Play (false, Api ("ad_setting_android.json", settings), "btEasy", 1);
		for (int i = 0; i < 30; i++) {
			Click ("btPause");
			Click ("btContinue");
		}
		var types = Engine.Lines.Where (l => l.StartsWith ("Type Ads: ")).Distinct ().OrderBy (l => l);
		Assert.Equal (new[] { "Type Ads: imobile_intersticial", "Type Ads: nend_rectangle" }, types);
		// Pausing goes on, up to 30 more times, until the last pick is nend_rectangle, so the
		// rectangle is the ad on screen.
		for (int i = 0; i < 30 && Engine.Lines.Last (l => l.StartsWith ("Type Ads: ")) != "Type Ads: nend_rectangle"; i++) {
			Click ("btPause");
			Click ("btContinue");
		}
		var rectangle = GameObject.Find ("rectangleInGame").GetComponent<NendAdBanner> ();
		Assert.True (rectangle.shown && !Find<NendAdIcon> ().shown);
		Click ("btnClose");
		// The rectangle hides the Nend icon while it is open. Closing it also removes the
		// BlockInput overlay and brings the icon back.
		Assert.False (rectangle.shown || Active ("BlockInput(Clone)"));
		Assert.True (Find<NendAdIcon> ().shown);
	}

	[Fact]
	public void UnityAdsReportsAFinishedVideo ()
	{
		Start (false);
		bool finished = false;
		UnityAdsHandler.Instance.ShowAds (result => finished = result);
		// The result callback has already run when ShowAds returns here, so `finished` can be
		// checked straight away.
		Assert.True (finished);
		Assert.True (Printed ("[UnityAds] Show"));
	}
}
