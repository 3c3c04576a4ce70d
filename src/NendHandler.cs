/*
 * Shows and hides ads from the Nend Unity plugin as the game moves between scenes. Init keeps this
 * object and its four ad objects across scene loads and subscribes to SceneHandler's
 * onChangeScene. That handler resets the icon and banner on every change and then applies
 * per-scene rules. StartHandler loads the interstitial and leaves the rectangle hidden, and the
 * icon is placed by three layout methods that differ only in their top margin.
 */
using NendUnityPlugin.AD;
using NendUnityPlugin.Common;
using NendUnityPlugin.Layout;
using UnityEngine;

[RequireComponent(typeof(NendAdInterstitial))]
public class NendHandler : MonobehavourSingleton<NendHandler>
{
	public NendAdIcon iconOnMainScene;

	public NendAdBanner bannerOnMainScene;

	public NendAdBanner rectangleInGame;

	public NendAdInterstitial interstitialInGame;

	private bool isWiner;

	protected override void Init()
	{
		// Keeps all five objects alive across scene loads, since the scene-change handler keeps
		// using the ad fields after each load.
		DontDestroyOnLoad(gameObject);
		DontDestroyOnLoad(iconOnMainScene.gameObject);
		DontDestroyOnLoad(bannerOnMainScene.gameObject);
		DontDestroyOnLoad(rectangleInGame.gameObject);
		DontDestroyOnLoad(interstitialInGame.gameObject);
		SceneHandler.Instance.onChangeScene += Instance_onChangeScene;
	}

	public void StartHandler()
	{
		InitAds();
		ShowRectangle();
		HideRectangle();
	}

	private void Instance_onChangeScene(SceneType fromScene, SceneType toScene)
	{
		Debug.Log("Changed from: " + fromScene + " - to: " + toScene);
		// Each change first hides the icon and shows the banner. The main menu then brings the
		// icon back, countdown hides the banner again, and other scenes keep this default.
		iconOnMainScene.Hide();
		bannerOnMainScene.Show();
		if (toScene == SceneType.MainMenu)
		{
			OnMainMenuScene();
		}
		else if (toScene == SceneType.Countdown)
		{
			bannerOnMainScene.Hide();
		}
	}

	private void OnMainMenuScene()
	{
		iconOnMainScene.Show();
		// Titles of icons 0 to 3 are hidden. The top margin is a fraction of Screen.height: on a
		// 1920-pixel-high screen, 0.55 gives 1056, which the layout reads as DIP. SetIconOnPause
		// uses 0.47 (902.4) and SetIconOnWin uses 0.53 (1017.6).
		iconOnMainScene.Layout(new NendAdIconLayoutBuilder().Orientation(Orientation.VERTICAL).TitleVisible(0, visible: false).TitleVisible(1, visible: false)
			.TitleVisible(2, visible: false)
			.TitleVisible(3, visible: false)
			.Gravity(34)
			.MarginTop(Screen.height * 0.55f)
			.Unit(ComplexUnit.DIP));
	}

	public void SetIconAds(bool active)
	{
		if (active)
		{
			iconOnMainScene.Show();
		}
		else
		{
			iconOnMainScene.Hide();
		}
	}

	public void SetIconOnPause()
	{
		iconOnMainScene.Show();
		iconOnMainScene.Layout(new NendAdIconLayoutBuilder().Orientation(Orientation.VERTICAL).TitleVisible(0, visible: false).TitleVisible(1, visible: false)
			.TitleVisible(2, visible: false)
			.TitleVisible(3, visible: false)
			.Gravity(34)
			.MarginTop(Screen.height * 0.47f)
			.Unit(ComplexUnit.DIP));
	}

	public void SetIconOnWin()
	{
		iconOnMainScene.Show();
		iconOnMainScene.Layout(new NendAdIconLayoutBuilder().Orientation(Orientation.VERTICAL).TitleVisible(0, visible: false).TitleVisible(1, visible: false)
			.TitleVisible(2, visible: false)
			.TitleVisible(3, visible: false)
			.Gravity(34)
			.MarginTop(Screen.height * 0.53f)
			.Unit(ComplexUnit.DIP));
	}

	private void InitAds()
	{
		string apiKey = "YOUR_NEND_API_KEY";
		string spotID = "YOUR_NEND_SPOT_ID";
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator();
		// Loads the interstitial with the key and spot id above.
		NendAdInterstitial.Instance.Load(apiKey, spotID);
	}

	public void ShowInterstitial()
	{
		// The spot id depends on the platform: Android gets one id and every other platform gets
		// the other.
		NendAdInterstitial.Instance.Show(Application.platform == RuntimePlatform.Android ? "YOUR_NEND_SPOT_ID" : "YOUR_NEND_OTHER_SPOT_ID");
	}

	public void ShowRectangle()
	{
		rectangleInGame.Show();
		rectangleInGame.Layout(new NendAdDefaultLayoutBuilder().Gravity(48));
	}

	public void HideRectangle()
	{
		rectangleInGame.Hide();
	}
}
