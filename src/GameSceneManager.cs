/*
 * Runs one gameplay round: a time limit that drains each frame, fish that add time, coffee that
 * drives a timed aura animation, and the pause, lose, win and ad-reward menus. The static isPause
 * flag is the shared switch: Update, updateAura and the menus all check it, and changing it pauses
 * or resumes GameAudio. When time runs out, OnGameLose pauses the game and shows the lose menu.
 * After a rewarded video, onPlayVideoFinish adds time, and the game stays paused until a continue
 * button clears isPause. The win path plays a trigger on the aura animator and loads the win scene
 * after a delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameSceneManager : MonoBehaviour {

	public float timer;

	public Slider timerSlider;

	public Text timerText;

	public GameObject analogController;

	public GameObject pauseMenu;
	public GameObject loseMenu;
	public GameObject resumeMenu;

	public Button btPause;
	public Image pauseImage;
	public Button btContinue;
	public Button btMainMenu;
	public Button btFacebook;
	public Button btTwitter;
	public Button btWatchAd;
	public Button btRestart;

	public Button btLoseMainMenu;
	public Button btContinueWithAds;

	public Text stageInformation;

	public Text adsTimer;

	[SerializeField]
	private AudioClip[] additionalFX;
	[SerializeField]
	private AudioSource additionalSource;

	private static bool _isPause;
	public static bool isLose;
	public static bool isWinner;

	public static bool isVideoReward = false;

	private string stageName;
	private string levelName;

	public GameObject darkAura;
	private float _darkAuraTime = 0;

	/// <summary>
	/// Static, so it keeps its value across scene loads. The setter touches GameAudio only when the
	/// value actually changes, so repeated assignments of the same value do not replay or re-pause
	/// the music.
	/// </summary>
	public static bool isPause {
		get{
			return _isPause;
		}
		set {
			if(_isPause != value) {
				_isPause = value;
				GameAudio.Instance.PlaySound(!isPause);
			}
		}
	}

	void Awake() {
		
		// Stage 1 and 2 get their own names; any other stage value falls through to the third
		// name.
		stageName = GlobalStatic.currentStage == 1 ? "ふつう" : ( GlobalStatic.currentStage == 2 ? "ちょいムズ" : "げきムズ");
		levelName = GlobalStatic.currentLevel.ToString();

		stageInformation.text = string.Format("{0} {1}", stageName, levelName);

		additionalSource.volume = 1f * GlobalStatic.soundVolume;
		isLose = false;
		isWinner = false;
		// Goes through the setter, so if an earlier scene left isPause true, the background music
		// resumes here.
		isPause = false;

		isVideoReward = false;

		// The slider maximum is the starting time, and OnEatingFish later uses it as the upper
		// clamp.
		timer = GlobalStatic.currentTimer;
		timerSlider.maxValue = timer;
		timerSlider.value = timer;

		StartCoroutine(countDown());
		StartCoroutine(updateAura());

	}

	void Start() {
		// Writes the backing field directly and skips the GameAudio call; Awake has already set
		// the flag through the setter.
		_isPause = false;

		darkAuraTime = 0;
	}

	void OnEnable() {
		btPause.onClick.AddListener(OnPauseButtonClick);
		btContinue.onClick.AddListener(OnContinueButtonClick);
		btMainMenu.onClick.AddListener(OnMainMenuButtonClick);
		btFacebook.onClick.AddListener(OnFacebookButtonClick);
		btTwitter.onClick.AddListener(OnTwitterButtonClick);
		btWatchAd.onClick.AddListener(OnViewAdsButtonClick);
		btRestart.onClick.AddListener(OnRestartButtonClick);
		btLoseMainMenu.onClick.AddListener(OnLoseMenuButtonClick);
		btContinueWithAds.onClick.AddListener(OnContinueWithAdsButtonClick);
	}

	void OnDisable() {
		btPause.onClick.RemoveListener(OnPauseButtonClick);
		btContinue.onClick.RemoveListener(OnContinueButtonClick);
		btMainMenu.onClick.RemoveListener(OnMainMenuButtonClick);
		btFacebook.onClick.RemoveListener(OnFacebookButtonClick);
		btTwitter.onClick.RemoveListener(OnTwitterButtonClick);
		btWatchAd.onClick.RemoveListener(OnViewAdsButtonClick);
		btRestart.onClick.RemoveListener(OnRestartButtonClick);
		btLoseMainMenu.onClick.RemoveListener(OnLoseMenuButtonClick);
		btContinueWithAds.onClick.RemoveListener(OnContinueWithAdsButtonClick);
	}

	/// <summary>
	/// Refreshes the slider and the rounded seconds text four times a second; the real timing is
	/// done in Update.
	/// </summary>
	private IEnumerator countDown() {
		while(true) {
			timerSlider.value = timer;

			timerText.text = Mathf.RoundToInt(timer).ToString() + " <size=20>秒</size>";

			yield return new WaitForSeconds(0.25f);
		}
	}

	/// <summary>
	/// The timer &gt; 0 guard makes OnGameLose fire once per expiry. A rewarded video can make the
	/// timer positive again, so the countdown restarts after the player continues.
	/// </summary>
	void Update() {
		if(!isPause && timer > 0) {
			timer -= Time.deltaTime;

			if(timer <= 0)
				OnGameLose();
		}
	}

	public void OnEatingFish() {
		additionalSource.clip = additionalFX[4];
		additionalSource.Play();

		// Example: with maxValue 60 and timer 55, a bonus of 10 gives 65, which is then clamped to
		// 60.
		timer += AppConfig.GAME_EATING_FISH;

		if(timer > timerSlider.maxValue)
			timer = timerSlider.maxValue;

		timerSlider.value = timer;
	}

	/// <summary>
	/// Every assignment, including each per-frame decrement in updateAura, sets the animator's
	/// OnCoffee bool, so the aura animation stays on exactly while time remains.
	/// </summary>
	private float darkAuraTime {
		get {
			return _darkAuraTime;
		}
		set {
			_darkAuraTime = value;

			var anim = darkAura.gameObject.GetComponent<Animator>();
			anim.SetBool("OnCoffee", _darkAuraTime > 0);
		}
	}

	public void OnDirnkingCoffee() {
		additionalSource.clip = additionalFX[2];
		additionalSource.Play();

		// Assigning replaces any remaining coffee time instead of adding to it.
		darkAuraTime = AppConfig.GAME_DRINK_COFFEE;
	}

	/// <summary>
	/// Runs once per frame at the end of the frame and freezes while paused; once darkAuraTime
	/// drops to zero or below, OnCoffee turns false.
	/// </summary>
	private IEnumerator updateAura() {
		while(true) {

			if(!isPause && darkAuraTime > 0) {
				darkAuraTime -= Time.deltaTime;

			}

			yield return new WaitForEndOfFrame();
		}
	}

	public void OnGameLose() {
		isLose = true;
		// Turns the aura animation off through the setter.
		darkAuraTime = 0; // RESET COFFEE

		additionalSource.clip = additionalFX[0];
		additionalSource.Play();

		// GamePause opens the pause menu, so the next line swaps it for the lose menu.
		GamePause();


		pauseMenu.gameObject.SetActive(false);
		loseMenu.gameObject.SetActive(true);

		StartCoroutine(adsCountDown());
		AdsFinishGame.Instance.ShowAds ();

	}

	/// <summary>
	/// The watch-ad button appears only when the device is online; on Android the ad handler must
	/// also be ready. If the button stays hidden, the coroutine ends at once.
	/// </summary>
	private IEnumerator adsCountDown() {

		btWatchAd.gameObject.SetActive(Application.internetReachability != NetworkReachability.NotReachable);

		if(Application.platform == RuntimePlatform.Android && Application.internetReachability != NetworkReachability.NotReachable)
			btWatchAd.gameObject.SetActive(UnityAdsHandler.Instance.IsReady);

		if(!btWatchAd.gameObject.activeSelf)
			yield break;

		var adCount = AppConfig.GAME_COUNTDOWN_VIDEO_ADS;

		while(adCount > 0) {

			// A positive timer means a reward video already added time, so the countdown stops and
			// leaves the button as it is. Otherwise the button hides after
			// GAME_COUNTDOWN_VIDEO_ADS seconds.
			if(timer > 0)
				yield break;

			adsTimer.text = adCount.ToString();

			yield return new WaitForSeconds(1f);

			adCount --;
		}

		btWatchAd.gameObject.SetActive(false);

	}
	
	public void OnGameWin() {
		// Guards against a second win before the scene changes; Awake resets isWinner in the next
		// round.
		if(isWinner)
			return;
		isWinner = true;

		additionalSource.clip = additionalFX[3];
		additionalSource.Play();

		isPause = true;

		this.analogController.gameObject.SetActive(false);

		var mainUI = GameObject.Find("MAIN USER INTERFACE/Main UI");

		if(mainUI != null)
			mainUI.SetActive(false);

		var anim = darkAura.gameObject.GetComponent<Animator>();
		anim.SetTrigger("WinTrigger");

		// Invoke looks up the method by its name string, so renaming loadWinScene stops the scene
		// load.
		Invoke("loadWinScene", 2.5f);
	}

	void loadWinScene() {
		SceneHandler.Instance.Load(SceneType.WinScene, true);
	}

	private void OnPauseButtonClick() {

		FXSound.Instance.PlayFXSound();

		this.pauseMenu.gameObject.SetActive(true);

		isPause = true;

		this.btPause.gameObject.SetActive(false);
		this.pauseImage.gameObject.SetActive(false);
		this.analogController.gameObject.SetActive(false);

		NendHandler.Instance.SetIconOnPause();

		AdsFinishGame.Instance.ShowAds ();

	}

	private void OnContinueButtonClick() {

		FXSound.Instance.PlayMeowSound();

		isPause = false;

		this.pauseMenu.gameObject.SetActive(false);
		this.resumeMenu.gameObject.SetActive(false);
		this.loseMenu.gameObject.SetActive(false);

		this.btPause.gameObject.SetActive(true);
		this.pauseImage.gameObject.SetActive(true);
		this.analogController.gameObject.SetActive(true);

		NendHandler.Instance.SetIconAds (false);
	}

	private void OnMainMenuButtonClick() {

		FXSound.Instance.PlayFXSound();

		isPause = false;

		SceneHandler.Instance.Load(SceneType.MainMenu, false);

	}

	private void OnFacebookButtonClick() {
		Share(UnitySocialSharing.SocialType.Facebook);
	}

	private void OnTwitterButtonClick() {
		Share(UnitySocialSharing.SocialType.Twitter);
	}

	private void Share(UnitySocialSharing.SocialType type) {

		var text = string.Format("{0} {1} ステージを失敗! #激ムズ！ねこ迷路 {2}"
			, stageName
			, levelName
			, "http://share.example/game");

		UnitySocialSharing.Instance.OnClickShare(type, text);
	}

	private void OnRestartButtonClick() {

		FXSound.Instance.PlayMeowSound();

		isPause = false;

		SceneHandler.Instance.Load(SceneType.Gameplay, false);
	}

	private void OnLoseMenuButtonClick() {

		FXSound.Instance.PlayFXSound();

		isPause = false;

		SceneHandler.Instance.Load(SceneType.MainMenu, false);

	}

	private void OnViewAdsButtonClick() {
		// The ad setup runs in the callback given to the sound call.
		FXSound.Instance.PlayFXSound(()=> {

			Applipromotion.Instance.onInitVideo += Instance_onInitVideo;
			Applipromotion.Instance.InitVideoAds();
		});

	}

	void Instance_onInitVideo (bool initSuccess)
	{
		// Unsubscribes before acting, so each click handles exactly one init result and handlers
		// do not pile up over repeated clicks.
		Applipromotion.Instance.onInitVideo -= Instance_onInitVideo;
		if(initSuccess) {
			Applipromotion.Instance.PlayVideoAds(onPlayVideoFinish);
		}
	}

	void onPlayVideoFinish(bool isSuccess) {
		if(!isSuccess)
			return;
		NendHandler.Instance.SetIconAds (false);

		loseMenu.gameObject.SetActive(false);
		resumeMenu.gameObject.SetActive(true);

		isVideoReward = true;

		// Higher stages get less time. Example: with 30 added and 5 taken off per stage, stage 3
		// adds 30 − 5 × 2 = 20 seconds. isPause is still true from the lose path, so the timer
		// does not run until the player continues.
		timer += AppConfig.GAME_ADD_MORE_TIME_ADS - AppConfig.GAME_REDUCE_TIME_PER_STAGE_ADS * (GlobalStatic.currentStage - 1);	
	}

	private void OnContinueWithAdsButtonClick() {
		FXSound.Instance.PlayMeowSound();

		isPause = false;

		this.pauseMenu.gameObject.SetActive(false);
		this.resumeMenu.gameObject.SetActive(false);
		this.loseMenu.gameObject.SetActive(false);

		this.btPause.gameObject.SetActive(true);
		this.pauseImage.gameObject.SetActive(true);
		this.analogController.gameObject.SetActive(true);

		isVideoReward = false;
		// Clears the lose state, so a later expiry can end the round again.
		isLose = false;

		NendHandler.Instance.SetIconAds (false);
	}

	/// <summary>
	/// Shared by the lose path; unlike OnPauseButtonClick it plays no sound and shows no ads.
	/// </summary>
	public void GamePause() {
		this.pauseMenu.gameObject.SetActive(true);

		isPause = true;

		this.btPause.gameObject.SetActive(false);
		this.pauseImage.gameObject.SetActive(false);
		this.analogController.gameObject.SetActive(false);
	}
}
