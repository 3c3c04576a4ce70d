// Stand-in for the game's Unity scenes and prefabs, which can't be had: each scene that the code
// loads by name is built here from the game's own components, with inspector fields filled by blank
// placeholders named after their field.
using System;
using System.Collections.Generic;
using System.Linq;
using NendUnityPlugin.AD;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action> {
		{ "0.SplashScene", Splash }, { "1.MainMenu", MainMenu }, { "2.ModeSelect", ModeSelect }, { "3.LevelSelect", LevelSelect },
		{ "4.Countdown", Countdown }, { "5.GameScene", Game }, { "6.WinScene", Win },
	};

	public static bool Has (string sceneName) { return sceneName != null && scenes.ContainsKey (sceneName); }

	public static void Build (string sceneName) { scenes[sceneName] (); }

	public static GameObject Prefab (string path)
	{
		switch (path) {
		case "SoundFX":
			return Engine.Prefab (() => {
				var fx = Add<FXSound> ("SoundFX");
				fx.gameObject.AddComponent<AudioSource> ();
				fx.buttonFX = Clips ("buttonFX", 1);
				fx.startFX = Clips ("startFX", 1);
				return fx.gameObject;
			});
		case "SoundBackground":
			return Engine.Prefab (() => {
				var bgm = Add<AudioSource> ("SoundBackground");
				bgm.clip = Clips ("backgroundMusic", 1)[0];
				bgm.gameObject.AddComponent<BGM_player> ();
				return bgm.gameObject;
			});
		case "BlockInput":
			return Engine.Prefab (() => {
				var block = Add<BlockInput> ("BlockInput");
				block.btnClose = Add<Button> ("btnClose", block.transform);
				return block.gameObject;
			});
		}
		return null;
	}

	private static GameObject Obj (string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject (name);
		go.transform.parent = parent;
		go.SetActive (active);
		return go;
	}

	private static T Add<T> (string name, Transform parent = null) where T : Component { return Obj (name, parent).AddComponent<T> (); }

	private static T[] Many<T> (string name, int count, Func<string, T> make) { return Enumerable.Range (0, count).Select (i => make (name + i)).ToArray (); }

	/// <summary>
	/// Blank sprites and clips are made with new here, while Unity makes them through Sprite.Create
	/// and AudioClip.Create.
	/// </summary>
	private static Sprite[] Sprites (string name, int count) { return Many (name, count, n => new Sprite { name = n }); }

	private static AudioClip[] Clips (string name, int count) { return Many (name, count, n => new AudioClip { name = n }); }

	private static void SetPrivate (object target, string field, object value)
	{
		target.GetType ().GetField (field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue (target, value);
	}

	/// <summary>Fills each named field with a placeholder of its type (a component or an object), named after it, under parent.</summary>
	private static void Fill (Component owner, Transform parent, params string[] fields)
	{
		foreach (var field in fields) {
			var type = owner.GetType ().GetField (field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).FieldType;
			var placeholder = Obj (field, parent);
			SetPrivate (owner, field, type == typeof(GameObject) ? (object)placeholder : placeholder.AddComponent (type));
		}
	}

	private static T PrefabOf<T> (string name, string tag = "Untagged") where T : Component
	{
		return Engine.Prefab (() => new GameObject (name) { tag = tag }).AddComponent<T> ();
	}

	private static GameObject Campaign (string name, Transform parent)
	{
		var view = Add<CampaignView> (name, parent);
		view.gameObject.SetActive (false);
		var t = view.transform;
		Fill (view, t, "mainPanel", "title", "text", "date", "deadline", "dialougue", "btShareCampaign");
		return view.gameObject;
	}

	private static void Splash ()
	{
		Add<SaveLoadmanager> ("SaveLoadmanager");
		Add<SplashScene> ("SplashScene");
		var nend = Add<NendHandler> ("NendHandler");
		Fill (nend, null, "iconOnMainScene", "bannerOnMainScene", "rectangleInGame", "interstitialInGame");
		// Last, so that the ad objects are there when its Init starts Bootstrap.
		Add<AppConfig> ("AppConfig");
	}

	private static void MainMenu ()
	{
		var menu = Add<MainMenuScene> ("MainMenuScene");
		var t = menu.transform;
		Fill (menu, t, "btCampaign", "btFacebook", "btTwitter", "btRanking", "btSoundToggle", "btStartGame", "btSuggestionApps", "imageSoundToggle");
		menu.volumeToggle = Sprites ("volumeToggle", 2);
		menu.campaignGroup = Campaign ("campaignGroup", t);
		menu.btHideCampaign = Add<Button> ("btHideCampaign", menu.campaignGroup.transform);
	}

	private static void ModeSelect ()
	{
		Add<SaveLoadmanager> ("SaveLoadmanager");
		var mode = Add<ModeSelectionScene> ("ModeSelectionScene");
		var t = mode.transform;
		Fill (mode, t, "btBack", "btEasy", "btMedium", "btHard", "btMediumLock", "btHardLock", "dialougePanel", "dialougePanelRating", "hardLockPanel");
		Fill (mode, mode.dialougePanel.transform, "btTwitter", "btFacebook", "btCancel");
		Fill (mode, mode.dialougePanelRating.transform, "btTwitter1", "btFacebook1", "btRateMe", "btCancle1");
		Fill (mode, mode.hardLockPanel.transform, "btCancle2");
	}

	private static void LevelSelect ()
	{
		var map = Add<MapSelectionScene> ("MapSelectionScene");
		var t = map.transform;
		Fill (map, t, "btLeftArrow", "btRightArrow", "mapPanel", "StageImage");
		map.dotImage = Many ("dotImage", 4, n => Add<Image> (n, t));
		map.arrowImage = Many ("arrowImage", 2, n => Add<Image> (n, t));
		map.arrowSprite = Sprites ("arrowSprite", 4);
		map.dotSprite = Sprites ("dotSprite", 2);
		map.StageSprite = Sprites ("StageSprite", 3);
		// Wired in the inspector in the game's scene.
		Add<Button> ("btBack", t).onClick.AddListener (map.backButton);
		var backgroundSprite = Sprites ("backgroundSprite", 2);
		var coinSprite = Sprites ("coinSprite", 6);
		for (int level = 1; level <= 100; level++) {
			var icon = Add<MapIcon> ("Level " + level, map.mapPanel.transform);
			var i = icon.transform;
			icon.thisButton = icon.gameObject.AddComponent<Button> ();
			Fill (icon, i, "backgroundImage", "lockImage", "coinImage", "levelInformation");
			icon.levelInformation.text = level.ToString ();
			icon.backgroundSprite = backgroundSprite;
			icon.coinSprite = coinSprite;
		}
	}

	private static void Countdown ()
	{
		var countdown = Add<CountDown> ("CountDown");
		countdown.number = Many ("number", 3, n => Add<Image> (n, countdown.transform));
		foreach (var number in countdown.number)
			number.color = new Color (1, 1, 1, 0.3f);
		var sound = Add<AudioSource> ("Countdown Audio");
		sound.clip = Clips ("countdown", 1)[0];
		// A placeholder clip holds no audio, so its length is set by hand to 3 s; in Unity,
		// AudioClip.length is read-only and comes from the audio data.
		sound.clip.length = 3f;
	}

	private static void Game ()
	{
		Add<Camera> ("Main Camera");
		var music = Add<AudioSource> ("GameAudio");
		music.gameObject.AddComponent<GameAudio> ().inGame_BGM = Clips ("inGame_BGM", 4).ToList ();

		var ui = Obj ("MAIN USER INTERFACE").transform;
		var main = Obj ("Main UI", ui).transform;
		var manager = Add<GameSceneManager> ("GameSceneManager");
		Fill (manager, main, "timerSlider", "timerText", "stageInformation", "btPause", "pauseImage");
		Fill (manager, ui, "pauseMenu", "resumeMenu", "additionalSource", "analogController");
		Fill (manager, manager.pauseMenu.transform, "btContinue", "btMainMenu", "btRestart");
		Fill (manager, manager.resumeMenu.transform, "btContinueWithAds");
		manager.pauseMenu.SetActive (false);
		manager.resumeMenu.SetActive (false);
		// LoseScene's buttons are empty; the lose menu's buttons are wired to GameSceneManager.
		manager.loseMenu = Add<LoseScene> ("loseMenu", ui).gameObject;
		manager.loseMenu.SetActive (false);
		var lose = manager.loseMenu.transform;
		Fill (manager, lose, "btWatchAd", "btLoseMainMenu", "btFacebook", "btTwitter");
		Fill (manager, manager.btWatchAd.transform, "adsTimer");
		manager.darkAura = Add<Animator> ("darkAura").gameObject;
		SetPrivate (manager, "additionalFX", Clips ("additionalFX", 5));

		// The stick: a 3D collider over the screen around (50 %, 21 %).
		var analog = manager.analogController.transform;
		var stick = Add<BoxCollider> ("Stick", analog);
		stick.gameObject.tag = "GameController";
		stick.center = new Vector3 (0.5f, 0.2125f, 0);
		stick.size = new Vector3 (0.7f, 0.25f, 1);

		var player = Add<PlayerController> ("Player");
		player.gameObject.tag = "Player";
		player.gameObject.AddComponent<Rigidbody2D> ();
		player.gameObject.AddComponent<CircleCollider2D> ().radius = 0.45f;
		player.moveSpeed = 3f;
		player.animationSpeed = 1f;
		player.catSprite = Add<Animator> ("catSprite", player.transform).gameObject;
		player.catSprite.AddComponent<SpriteRenderer> ();
		player.ControllerAnalog = Obj ("ControllerAnalog", analog);
		player.arrowRenderer = Many ("arrowRenderer", 4, n => Add<SpriteRenderer> (n, analog));

		var creator = Add<MapCreator> ("MapCreator");
		foreach (var name in new[] { "dummy", "Wall", "Goal", "Coffee", "Fish", "bushWall", "rockWall", "brickWall" })
			SetPrivate (creator, name, PrefabOf<BoxCollider2D> (name, name == "Goal" || name == "Coffee" || name == "Fish" ? name : "Untagged"));
		creator.cardCollider = Many ("cardCollider", 4, n => (Collider2D)PrefabOf<BoxCollider2D> (n));
		foreach (var name in new[] { "sandBackground", "cardBackground", "grassBackground", "brickBackground" })
			SetPrivate (creator, name, PrefabOf<SpriteRenderer> (name).gameObject);
	}

	private static void Win ()
	{
		Add<SaveLoadmanager> ("SaveLoadmanager");
		var win = Add<WinScene> ("WinScene");
		var t = win.transform;
		win.campaignPanel = Campaign ("campaignPanel", t);
		Fill (win, win.campaignPanel.transform, "btHideCampaign");
		Fill (win, t, "btMapSelect", "btCampaign", "btNextLevel", "btMainMenu", "btFacebook", "btTwitter", "stageImage", "winnerBell");
		win.stageSprite = Sprites ("stageSprite", 3);
		win.winnerBell.clip = Clips ("winnerBell", 1)[0];
	}
}
