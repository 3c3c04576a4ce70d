/*
 * Runs the difficulty menu. Each difficulty button stores the stage number (1 to 3) globally and
 * loads level select. Lock overlays, shown according to global flags, open dialogs instead. The
 * medium dialogs unlock medium mode after a successful share or a rating visit. One cancel handler
 * closes all three dialogs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ModeSelectionScene : MonoBehaviour
{
	public Button btBack;
	public Button btEasy;
	public Button btMedium;
	public Button btHard;
	
	public Button btMediumLock;
	public Button btHardLock;
	
	public GameObject dialougePanel;
	
	public Button btTwitter;
	public Button btFacebook;
	public Button btCancel;

	public GameObject dialougePanelRating;

	public Button btTwitter1;
	public Button btFacebook1;
	public Button btRateMe;
	public Button btCancle1;
	
	public GameObject hardLockPanel;
	public Button	  btCancle2;
	
	FXSound soundEffect;

	SaveLoadmanager SaveLoad;
	
	// Use this for initialization
	void Awake()
	{
		soundEffect = FXSound.Instance;

		// Each lock overlay is visible only while its global flag is set, covering the matching
		// difficulty button.
		btMediumLock.gameObject.SetActive(GlobalStatic.lockMedium);
		btHardLock.gameObject.SetActive(GlobalStatic.lockHard);

		// The unlock handlers call into this scene's SaveLoadmanager, so one must be present in
		// the scene.
		SaveLoad = (SaveLoadmanager)(Object.FindObjectOfType(typeof(SaveLoadmanager)));
	}
	
	// Use this for initialization
	IEnumerator Start()
	{
		// The dialogs stay active until the end of the first frame and are hidden only then.
		yield return new WaitForEndOfFrame();
		dialougePanel.gameObject.SetActive(false);
		dialougePanelRating.gameObject.SetActive(false);
		hardLockPanel.gameObject.SetActive(false);
	}

	void OnEnable()
	{
		btBack.onClick.AddListener(OnBackButtonClick);
		btEasy.onClick.AddListener(OnEasyButtonClick);
		btMedium.onClick.AddListener(OnMediumButtonClick);
		btHard.onClick.AddListener(OnHardButtonClick);
		
		btMediumLock.onClick.AddListener(OnMediumLockButtonClick);
		btHardLock.onClick.AddListener(OnHardLockButtonClick);
		
		btTwitter.onClick.AddListener(OnTwitterButtonClick);
		btFacebook.onClick.AddListener(OnFacebookButtonClick);
		btCancel.onClick.AddListener(OnCancleButtonClick);
		
		// The rating dialog's share buttons reuse the same handlers as the plain dialog, so either
		// path unlocks medium mode the same way.
		btTwitter1.onClick.AddListener(OnTwitterButtonClick);
		btFacebook1.onClick.AddListener(OnFacebookButtonClick);
		btRateMe.onClick.AddListener(OnRateMeButtonClick);
		btCancle1.onClick.AddListener(OnCancleButtonClick);
		
		btCancle2.onClick.AddListener(OnCancleButtonClick);
	}
	
	void OnDisable()
	{
		btBack.onClick.RemoveListener(OnBackButtonClick);
		btEasy.onClick.RemoveListener(OnEasyButtonClick);
		btMedium.onClick.RemoveListener(OnMediumButtonClick);
		btHard.onClick.RemoveListener(OnHardButtonClick);

		btMediumLock.onClick.RemoveListener(OnMediumLockButtonClick);
		btHardLock.onClick.RemoveListener(OnHardLockButtonClick);
		
		btTwitter.onClick.RemoveListener(OnTwitterButtonClick);
		btFacebook.onClick.RemoveListener(OnFacebookButtonClick);
		btCancel.onClick.RemoveListener(OnCancleButtonClick);
		
		btTwitter1.onClick.RemoveListener(OnTwitterButtonClick);
		btFacebook1.onClick.RemoveListener(OnFacebookButtonClick);
		btRateMe.onClick.RemoveListener(OnRateMeButtonClick);
		btCancle1.onClick.RemoveListener(OnCancleButtonClick);
		
		btCancle2.onClick.RemoveListener(OnCancleButtonClick);
	}
	
	void OnBackButtonClick()
	{
		soundEffect.PlayFXSound(null);		
		SceneHandler.Instance.Load(SceneType.MainMenu);
	}
	
	void OnEasyButtonClick()
	{
		soundEffect.PlayFXSound(null);
		GlobalStatic.currentStage = 1;
		SceneHandler.Instance.Load(SceneType.LevelSelect);
	}
	
	void OnMediumButtonClick()
	{
		soundEffect.PlayFXSound(null);
		GlobalStatic.currentStage = 2;
		SceneHandler.Instance.Load(SceneType.LevelSelect);
	}
	
	void OnHardButtonClick()
	{
		soundEffect.PlayFXSound(null);
		GlobalStatic.currentStage = 3;
		SceneHandler.Instance.Load(SceneType.LevelSelect);
	}
	
	void OnMediumLockButtonClick()
	{
		soundEffect.PlayFXSound(null);		
		// If reading the verification flag throws, the plain share dialog opens instead of the
		// rating dialog.
		try {
			if (GlobalStatic.isVerification)
			{
				dialougePanelRating.gameObject.SetActive(true);
			}
			else
			{
				dialougePanel.gameObject.SetActive(true);
			}
		}
		catch {
			dialougePanel.gameObject.SetActive(true);
		}
	}
	
	void OnHardLockButtonClick()
	{
		soundEffect.PlayFXSound(null);
		hardLockPanel.gameObject.SetActive(true);
	}
	
	void OnTwitterButtonClick()
	{	
		// The completion handler is subscribed before sharing starts so it receives the share's
		// result.
		UnitySocialSharing.Instance.onShareCompleted += Instance_onShareCompleted;
		UnitySocialSharing.Instance.OnClickShare(UnitySocialSharing.SocialType.Twitter, string.Empty);
	}
	
	void Instance_onShareCompleted (UnitySocialSharing.SocialType type, bool result)
	{
		// Unsubscribes on the first callback, so one share triggers at most one unlock.
		UnitySocialSharing.Instance.onShareCompleted -= Instance_onShareCompleted;
		
		// A failed share leaves the lock and the dialog as they are.
		if (result)
		{
			SaveLoad.UnlockMediumMode();
			btMediumLock.gameObject.SetActive(false);
			OnCancleButtonClick();
		}
	}
	
	void OnFacebookButtonClick()
	{	
		UnitySocialSharing.Instance.onShareCompleted += Instance_onShareCompleted;
		UnitySocialSharing.Instance.OnClickShare(UnitySocialSharing.SocialType.Facebook, string.Empty);
	}
	
	void OnRateMeButtonClick()
	{
		soundEffect.PlayFXSound(null);
		// Picks the store address by platform. Medium mode unlocks as soon as the page opens,
		// without waiting for any result.
		Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer? AppConfig.APPLICATION_URL_IOS : AppConfig.APPLICATION_URL_ANDROID);
		SaveLoad.UnlockMediumMode();
		btMediumLock.gameObject.SetActive(false);
		OnCancleButtonClick();
	}
	
	void OnCancleButtonClick()
	{
		// Plays the click sound and hides all three dialogs, whichever one is open. The
		// share-success path also comes here, so it too plays the sound.
		soundEffect.PlayFXSound(null);
		dialougePanel.gameObject.SetActive(false);
		dialougePanelRating.gameObject.SetActive(false);
		hardLockPanel.gameObject.SetActive(false);
	}
}
