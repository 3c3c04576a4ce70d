/*
 * Runs the win screen. Awake records the cleared level, unlocks the next levels, may unlock hard
 * mode, and sends a count of cleared levels to the Lobi ranking if the player is signed in. Start
 * then waits one physics step before showing the win icon ad and the end-of-game ad. Button
 * listeners are added in OnEnable and removed in OnDisable; they play a sound and load a scene,
 * open or close the campaign panel, or share a message. GlobalStatic supplies the level, stage,
 * volume and lock flags used throughout.
 */
using System.Collections;
using System.Collections.Generic;
using Kayac.Lobi.SDK;
using UnityEngine;
using UnityEngine.UI;

public class WinScene : MonoBehaviour
{
    public GameObject                       campaignPanel;
    public Button                           btMapSelect;
    public Button                           btCampaign;
    public Button                           btNextLevel;
    public Button                           btMainMenu;
    public Button                           btFacebook;
    public Button                           btTwitter;
    public Button                           btHideCampaign;
    public Image                            stageImage;
    public Sprite[]                         stageSprite;
    public AudioSource                      winnerBell;
    private FXSound                         soundEffect;

    private void Awake()
    {
        // The unlock loop caps levels at 100, so the next-level button is hidden on level 100.
        if (GlobalStatic.currentLevel == 100)
        {
            btNextLevel.gameObject.SetActive(false);
        }

        // currentStage is 1-based: stage 2 uses stageSprite[1], so the array needs one sprite per
        // stage.
        stageImage.sprite       = stageSprite[GlobalStatic.currentStage - 1];
        winnerBell.volume       = 1f * GlobalStatic.soundVolume;
        // Requires an object tagged Player in the scene; the bell sits at local offset (0, -1.5,
        // -10) under it.
        winnerBell.transform.parent = GameObject.FindGameObjectWithTag("Player").transform;
        winnerBell.transform.localPosition = new Vector3(0f, -1.5f, -10f);
        soundEffect             = FXSound.Instance;
        SaveLoadmanager saveLoad= FindObjectOfType<SaveLoadmanager>();
        // Requires a SaveLoadmanager in the scene.
        saveLoad.ClearLevel(GlobalStatic.currentLevel, GlobalStatic.currentStage);

        // Unlocks up to three levels ahead, never past 100.
        for (int next = GlobalStatic.currentLevel + 1; next <= GlobalStatic.currentLevel + 3 && next <= 100; next++)
            saveLoad.UnlockLevel(next, GlobalStatic.currentStage);

        // countLevel sums the entries equal to 1 in the medium, easy and hard tables; medium and
        // hard are counted only while that mode is unlocked.
        int countLevel                      = 0;

        if (!GlobalStatic.lockMedium)
        {
            foreach (int i in SaveLoadmanager.mediumInformation)
            {
                if (i == 1)
                    countLevel++;
            }
        }

        // Only medium clears have been counted at this point, so hard mode unlocks once 20 medium
        // levels are cleared, even with zero easy clears. While medium is locked, the count stays
        // 0 and hard mode never unlocks here.
        if (GlobalStatic.lockHard && countLevel >= 20)
        {
            GlobalStatic.lockHard = false;
            saveLoad.UnlockHardMode();
        }

        // Easy entries are added after the hard-mode check, so they never count toward that
        // unlock.
        foreach (int i in SaveLoadmanager.easyInformation)
        {
            if (i == 1)
                countLevel++;
        }

        // Reads lockHard after the step above, so hard levels count on the same win that unlocks
        // hard mode.
        if (!GlobalStatic.lockHard)
        {
            foreach (int i in SaveLoadmanager.hardInformation)
            {
                if (i == 1)
                    countLevel++;
            }
        }

        if (LobiCoreBridge.IsSignedIn())
        {
            // Sends countLevel as the score. The result comes back as a message to
            // SendRankingCallback on the object named by name.
            LobiRankingAPIBridge.SendRanking(name, "SendRankingCallback", AppConfig.LobiRannkingID, countLevel);
        }
    }

    private IEnumerator Start()
    {
        // Waiting one fixed update runs the ads only after Awake has finished and one physics step
        // has passed.
        yield return new WaitForFixedUpdate();
        NendHandler.Instance.SetIconOnWin();
        AdsFinishGame.Instance.ShowAds();
    }
    
    //各処理にコールバック名→ GameObject.nameを渡す
    void SendRankingCallback ()
    {
        Debug.Log("SendRankingCallback succeeded");
    }
    
    private void OnEnable()
    {
        // The campaign button shows only on every fifth level (5, 10, 15…) while IsValidCampaign
        // is true; level 12, for example, hides it.
        btCampaign.gameObject.SetActive(GlobalStatic.currentLevel % 5 == 0 && GlobalStatic.IsValidCampaign);
        btMapSelect.onClick.AddListener(OnMapSelectionButtonClick);
        btCampaign.onClick.AddListener(OnCampaignButtonClick);
        btNextLevel.onClick.AddListener(OnNextLevelButtonClick);
        btMainMenu.onClick.AddListener(OnMainMenuButtonClick);
        btFacebook.onClick.AddListener(OnFacebookButtonClick);
        btTwitter.onClick.AddListener(OnTwitterButtonClick);
        btHideCampaign.onClick.AddListener(OnHideCampaignButtonClick);
    }

    /// <summary>
    /// Removes exactly the listeners added in OnEnable, so re-enabling does not register any
    /// handler twice.
    /// </summary>
    private void OnDisable()
    {
        btMapSelect.onClick.RemoveListener(OnMapSelectionButtonClick);
        btCampaign.onClick.RemoveListener(OnCampaignButtonClick);
        btNextLevel.onClick.RemoveListener(OnNextLevelButtonClick);
        btMainMenu.onClick.RemoveListener(OnMainMenuButtonClick);
        btFacebook.onClick.RemoveListener(OnFacebookButtonClick);
        btTwitter.onClick.RemoveListener(OnTwitterButtonClick);
        btHideCampaign.onClick.RemoveListener(OnHideCampaignButtonClick);
    }

    private void OnMapSelectionButtonClick()
    {
        soundEffect.PlayFXSound(null);
        SceneHandler.Instance.Load(SceneType.LevelSelect, false);
    }

    private void OnCampaignButtonClick()
    {
        soundEffect.PlayFXSound(null);
        campaignPanel.gameObject.SetActive(true);
        // Hides the icon ad while the panel is open; OnHideCampaignButtonClick shows it again.
        NendHandler.Instance.SetIconAds (false);
    }

    private void OnNextLevelButtonClick()
    {
        soundEffect.PlayMeowSound();
        // Increments the shared level before loading Countdown. Awake hides this button on level
        // 100, so this click never raises the level past 100.
        GlobalStatic.currentLevel++;
        SceneHandler.Instance.Load(SceneType.Countdown, false);
    }

    private void OnMainMenuButtonClick()
    {
        soundEffect.PlayFXSound(null);
        SceneHandler.Instance.Load(SceneType.MainMenu, false);
    }

    private void OnFacebookButtonClick()
    {
        Share(UnitySocialSharing.SocialType.Facebook);
    }

    private void OnTwitterButtonClick()
    {
        Share(UnitySocialSharing.SocialType.Twitter);
    }
    
    private void Share(UnitySocialSharing.SocialType type)
    {
        // Stages 1 and 2 each have their own label; any other value, including 3, gets the third
        // label.
        string stageName = GlobalStatic.currentStage == 1 ? "ふつう" : GlobalStatic.currentStage == 2 ? "ちょいムズ" : "激ムズ";
        string levelName = GlobalStatic.currentLevel.ToString();
        string message   = string.Format("{0} {1} ステージをクリア! #激ムズ！ねこ迷路 {2}", stageName, levelName, "http://share.example/game");
        UnitySocialSharing.Instance.OnClickShare(type, message);
    }

    private void OnHideCampaignButtonClick()
    {
        FXSound.Instance.PlayFXSound(null);
        campaignPanel.gameObject.SetActive(false);
        NendHandler.Instance.SetIconAds(true);
    }
}
