using UnityEngine;
using Kayac.Lobi.SDK;
using UnityEngine.UI;

public class MainMenuScene : MonoBehaviour
{
	public GameObject campaignGroup;
	public  string campaignInformation;
	public Button	btCampaign;
	public Button	btFacebook;
	public Button	btTwitter;
	public Button	btRanking;
	public Button	btSoundToggle;
	public Button	btStartGame;
	public Button	btSuggestionApps;
	public Image imageSoundToggle;
	public Button	btHideCampaign;
	
	public Sprite[] volumeToggle;

	// Use this for initialization
	void Awake()
	{
		campaignGroup.gameObject.SetActive(false);	
		imageSoundToggle.sprite = volumeToggle[(int)GlobalStatic.soundVolume];
	}
	
	// Use this for initialization
	void Start()
	{
		iMobileHandler.Instance.ShowTextPopup();
	}
	
	void OnEnable()
	{
		AdCropHandler.Instance.Show();
		
		btSuggestionApps.gameObject.SetActive(Application.platform != RuntimePlatform.IPhonePlayer);
		
		btCampaign.gameObject.SetActive(GlobalStatic.IsValidCampaign);
		
		btCampaign.onClick.AddListener(OnCampaignButtonClick);
		btFacebook.onClick.AddListener(OnFacebookButtonClick);
		btTwitter.onClick.AddListener(OnTwitterButtonClick);
		btRanking.onClick.AddListener(OnRankingButtonClick);
		btSoundToggle.onClick.AddListener(OnSoundButtonClick);
		btStartGame.onClick.AddListener(OnStartGameButtonClick);
		btSuggestionApps.onClick.AddListener(OnSuggestionButtonClick);

		btHideCampaign.onClick.AddListener(OnButtonHideCampaignClick);

	}
	
	void OnDisable()
	{
		btCampaign.onClick.RemoveListener(OnCampaignButtonClick);
		btFacebook.onClick.RemoveListener(OnFacebookButtonClick);
		btTwitter.onClick.RemoveListener(OnTwitterButtonClick);
		btRanking.onClick.RemoveListener(OnRankingButtonClick);
		btSoundToggle.onClick.RemoveListener(OnSoundButtonClick);
		btStartGame.onClick.RemoveListener(OnStartGameButtonClick);
		btSuggestionApps.onClick.RemoveListener(OnSuggestionButtonClick);

		btHideCampaign.onClick.RemoveListener(OnButtonHideCampaignClick);
	}

	// Update is called once per frame
	void Update()
	{
		
	}
	
	void OnStartGameButtonClick()
	{
		FXSound.Instance.PlayFXSound(null);
		SceneHandler.Instance.Load(SceneType.ModeSelect);
	}

	void OnCampaignButtonClick()
	{
		FXSound.Instance.PlayFXSound(null);
		NendHandler.Instance.SetIconAds(false);
		campaignGroup.gameObject.SetActive(true);
	}

	void OnFacebookButtonClick()
	{	
		UnitySocialSharing.Instance.OnClickShare(UnitySocialSharing.SocialType.Facebook, string.Empty);
	}
	
	void OnTwitterButtonClick()
	{	
		UnitySocialSharing.Instance.OnClickShare(UnitySocialSharing.SocialType.Twitter, string.Empty);
	}
	
	void OnSoundButtonClick()
	{
		FXSound.Instance.PlayFXSound(null);

		GlobalStatic.soundVolume = GlobalStatic.soundVolume == 1 ? 0 : 1;

		imageSoundToggle.sprite = volumeToggle[(int)GlobalStatic.soundVolume];
	}
	
	void OnSuggestionButtonClick()
	{
		FXSound.Instance.PlayFXSound(delegate {
			Applipromotion.Instance.SuggestionApp();
		});
	}
	
	void OnRankingButtonClick()
	{
		#if UNITY_ANDROID
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");  
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
		#endif

		FXSound.Instance.PlayFXSound(delegate {
				
				#if UNITY_ANDROID

					activity.Call("Ranking");

				#elif UNITY_IPHONE

					LobiRankingBridge.PresentRanking();

				#endif

				});
	}
	
	void OnButtonHideCampaignClick()
	{
		NendHandler.Instance.SetIconAds(true);		
		FXSound.Instance.PlayFXSound(null);
		campaignGroup.gameObject.SetActive(false);
	}
}
