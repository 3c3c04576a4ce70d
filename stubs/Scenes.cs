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

	private static Text Label (string name, Transform parent, string text = "")
	{
		var label = Add<Text> (name, parent);
		label.text = text;
		return label;
	}

	private static T[] Many<T> (string name, int count, Func<string, T> make) { return Enumerable.Range (0, count).Select (i => make (name + i)).ToArray (); }

	private static Sprite[] Sprites (string name, int count) { return Many (name, count, n => new Sprite { name = n }); }

	private static AudioClip[] Clips (string name, int count) { return Many (name, count, n => new AudioClip { name = n }); }

	private static void SetPrivate (object target, string field, object value)
	{
		target.GetType ().GetField (field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue (target, value);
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
		view.mainPanel = Add<Image> ("mainPanel", t);
		view.title = Label ("title", t);
		view.text = Label ("text", t);
		view.date = Label ("date", t);
		view.deadline = Label ("deadline", t);
		view.dialougue = Label ("dialougue", t);
		view.btShareCampaign = Add<Button> ("btShareCampaign", t);
		return view.gameObject;
	}

	private static void Splash ()
	{
		Add<SaveLoadmanager> ("SaveLoadmanager");
		Add<SplashScene> ("SplashScene");
		var nend = Add<NendHandler> ("NendHandler");
		nend.iconOnMainScene = Add<NendAdIcon> ("iconOnMainScene");
		nend.bannerOnMainScene = Add<NendAdBanner> ("bannerOnMainScene");
		nend.rectangleInGame = Add<NendAdBanner> ("rectangleInGame");
		nend.interstitialInGame = Add<NendAdInterstitial> ("interstitialInGame");
		// Last, so that the ad objects are there when its Init starts Bootstrap.
		Add<AppConfig> ("AppConfig");
	}

	private static void MainMenu ()
	{
		var menu = Add<MainMenuScene> ("MainMenuScene");
		var t = menu.transform;
		menu.btCampaign = Add<Button> ("btCampaign", t);
		menu.btFacebook = Add<Button> ("btFacebook", t);
		menu.btTwitter = Add<Button> ("btTwitter", t);
		menu.btRanking = Add<Button> ("btRanking", t);
		menu.btSoundToggle = Add<Button> ("btSoundToggle", t);
		menu.btStartGame = Add<Button> ("btStartGame", t);
		menu.btSuggestionApps = Add<Button> ("btSuggestionApps", t);
		menu.imageSoundToggle = Add<Image> ("imageSoundToggle", t);
		menu.volumeToggle = Sprites ("volumeToggle", 2);
		menu.campaignGroup = Campaign ("campaignGroup", t);
		menu.btHideCampaign = Add<Button> ("btHideCampaign", menu.campaignGroup.transform);
	}

	private static void ModeSelect ()
	{
		Add<SaveLoadmanager> ("SaveLoadmanager");
		var mode = Add<ModeSelectionScene> ("ModeSelectionScene");
		var t = mode.transform;
		mode.btBack = Add<Button> ("btBack", t);
		mode.btEasy = Add<Button> ("btEasy", t);
		mode.btMedium = Add<Button> ("btMedium", t);
		mode.btHard = Add<Button> ("btHard", t);
		mode.btMediumLock = Add<Button> ("btMediumLock", t);
		mode.btHardLock = Add<Button> ("btHardLock", t);
		mode.dialougePanel = Obj ("dialougePanel", t);
		mode.btTwitter = Add<Button> ("btTwitter", mode.dialougePanel.transform);
		mode.btFacebook = Add<Button> ("btFacebook", mode.dialougePanel.transform);
		mode.btCancel = Add<Button> ("btCancel", mode.dialougePanel.transform);
		mode.dialougePanelRating = Obj ("dialougePanelRating", t);
		mode.btTwitter1 = Add<Button> ("btTwitter1", mode.dialougePanelRating.transform);
		mode.btFacebook1 = Add<Button> ("btFacebook1", mode.dialougePanelRating.transform);
		mode.btRateMe = Add<Button> ("btRateMe", mode.dialougePanelRating.transform);
		mode.btCancle1 = Add<Button> ("btCancle1", mode.dialougePanelRating.transform);
		mode.hardLockPanel = Obj ("hardLockPanel", t);
		mode.btCancle2 = Add<Button> ("btCancle2", mode.hardLockPanel.transform);
	}

	private static void LevelSelect ()
	{
		var map = Add<MapSelectionScene> ("MapSelectionScene");
		var t = map.transform;
		map.btLeftArrow = Add<Button> ("btLeftArrow", t);
		map.btRightArrow = Add<Button> ("btRightArrow", t);
		map.mapPanel = Add<Image> ("mapPanel", t);
		map.StageImage = Add<Image> ("StageImage", t);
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
			icon.backgroundImage = Add<Image> ("backgroundImage", i);
			icon.lockImage = Add<Image> ("lockImage", i);
			icon.coinImage = Add<Image> ("coinImage", i);
			icon.levelInformation = Label ("levelInformation", i, level.ToString ());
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
		manager.timerSlider = Add<Slider> ("timerSlider", main);
		manager.timerText = Label ("timerText", main);
		manager.stageInformation = Label ("stageInformation", main);
		manager.btPause = Add<Button> ("btPause", main);
		manager.pauseImage = Add<Image> ("pauseImage", main);
		manager.pauseMenu = Obj ("pauseMenu", ui, false);
		manager.btContinue = Add<Button> ("btContinue", manager.pauseMenu.transform);
		manager.btMainMenu = Add<Button> ("btMainMenu", manager.pauseMenu.transform);
		manager.btRestart = Add<Button> ("btRestart", manager.pauseMenu.transform);
		// LoseScene's buttons are empty; the lose menu's buttons are wired to GameSceneManager.
		manager.loseMenu = Add<LoseScene> ("loseMenu", ui).gameObject;
		manager.loseMenu.SetActive (false);
		var lose = manager.loseMenu.transform;
		manager.btWatchAd = Add<Button> ("btWatchAd", lose);
		manager.adsTimer = Label ("adsTimer", manager.btWatchAd.transform);
		manager.btLoseMainMenu = Add<Button> ("btLoseMainMenu", lose);
		manager.btFacebook = Add<Button> ("btFacebook", lose);
		manager.btTwitter = Add<Button> ("btTwitter", lose);
		manager.resumeMenu = Obj ("resumeMenu", ui, false);
		manager.btContinueWithAds = Add<Button> ("btContinueWithAds", manager.resumeMenu.transform);
		manager.darkAura = Add<Animator> ("darkAura").gameObject;
		SetPrivate (manager, "additionalFX", Clips ("additionalFX", 5));
		SetPrivate (manager, "additionalSource", Add<AudioSource> ("additionalSource"));

		// The stick: a 3D collider over the screen around (50 %, 21 %).
		manager.analogController = Obj ("analogController");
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
		SetPrivate (creator, "dummy", PrefabOf<BoxCollider2D> ("dummy"));
		SetPrivate (creator, "Wall", PrefabOf<BoxCollider2D> ("Wall"));
		SetPrivate (creator, "Goal", PrefabOf<BoxCollider2D> ("Goal", "Goal"));
		SetPrivate (creator, "Coffee", PrefabOf<BoxCollider2D> ("Coffee", "Coffee"));
		SetPrivate (creator, "Fish", PrefabOf<BoxCollider2D> ("Fish", "Fish"));
		creator.bushWall = PrefabOf<BoxCollider2D> ("bushWall");
		creator.rockWall = PrefabOf<BoxCollider2D> ("rockWall");
		creator.brickWall = PrefabOf<BoxCollider2D> ("brickWall");
		creator.cardCollider = Many ("cardCollider", 4, n => (Collider2D)PrefabOf<BoxCollider2D> (n));
		creator.sandBackground = PrefabOf<SpriteRenderer> ("sandBackground").gameObject;
		creator.cardBackground = PrefabOf<SpriteRenderer> ("cardBackground").gameObject;
		creator.grassBackground = PrefabOf<SpriteRenderer> ("grassBackground").gameObject;
		creator.brickBackground = PrefabOf<SpriteRenderer> ("brickBackground").gameObject;
	}

	private static void Win ()
	{
		Add<SaveLoadmanager> ("SaveLoadmanager");
		var win = Add<WinScene> ("WinScene");
		var t = win.transform;
		win.campaignPanel = Campaign ("campaignPanel", t);
		win.btHideCampaign = Add<Button> ("btHideCampaign", win.campaignPanel.transform);
		win.btMapSelect = Add<Button> ("btMapSelect", t);
		win.btCampaign = Add<Button> ("btCampaign", t);
		win.btNextLevel = Add<Button> ("btNextLevel", t);
		win.btMainMenu = Add<Button> ("btMainMenu", t);
		win.btFacebook = Add<Button> ("btFacebook", t);
		win.btTwitter = Add<Button> ("btTwitter", t);
		win.stageImage = Add<Image> ("stageImage", t);
		win.stageSprite = Sprites ("stageSprite", 3);
		win.winnerBell = Add<AudioSource> ("winnerBell", t);
		win.winnerBell.clip = Clips ("winnerBell", 1)[0];
	}
}
