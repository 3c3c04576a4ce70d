/*
 * Picks one ad at the end of a game and shows it, choosing the network and format at random,
 * weighted by the ratios in the config. Init loads the "game_clear_and_over" entry from
 * GlobalStatic.adsConfig and sums its ratios. ShowAds starts a coroutine that waits, checks that
 * the game is still paused in the win or gameplay scene and that the device is online, hides any
 * leftover banner or rectangle, and then shows the chosen ad. Rectangle ads also hide the icon ad
 * and raise BlockInput, whose callback closes the ads again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class AdsFinishGame : MonobehavourSingleton<AdsFinishGame>
{
    private const string            ADS_NAME                = "game_clear_and_over";
    private List<AdsSettingDetail>  adsSetting;
    private int                     total;

    protected override void Init()
    {
        GetAdsInfomation();
    }

    public void GetAdsInfomation()
    {
        // First throws if no setting has this name, so the config must contain the entry before
        // Init runs.
        adsSetting = GlobalStatic.adsConfig.settings.Where(ads => ads.name.Equals(ADS_NAME)).Select(ads => ads.adsInfo).First();
        total      = adsSetting.Select(d => d.ratio).Sum();
    }

    private string GetAdsType()
    {
        if (adsSetting != null && adsSetting.Count > 0)
        {
            var random  = new System.Random();
            // Weighted pick: with ratios 2, 3, 5 (total 10) and a draw of 4.2, subtracting 2
            // leaves 2.2 and subtracting 3 leaves -0.8, so the second entry is returned. A total
            // of 0 returns the first entry.
            var index   = random.NextDouble() * total;

            for (int i = 0; i < adsSetting.Count; i++)
            {
                index   -= adsSetting[i].ratio;
                if (index <= 0)
                    return adsSetting[i].ads_type;
            }
        }

        return string.Empty;
    }

    public void ShowAds()
    {
        StartCoroutine(_ShowAds());
    }

    private IEnumerator _ShowAds()
    {
        yield return new WaitForSeconds(AppConfig.GAME_TIME_APPEAR_ADS_ONPAUSE);

        // Checked after the delay: nothing is shown unless the game is still paused and the
        // current scene is WinScene or Gameplay.
        if ( !GameSceneManager.isPause || (SceneHandler.Instance.CurrentScene != SceneType.WinScene && SceneHandler.Instance.CurrentScene != SceneType.Gameplay))
            yield break;

        // Hides every network's rectangle or banner before choosing, so an ad from an earlier call
        // does not stay on screen.
        CloseAds();

        string  type    = GetAdsType();
        Debug.Log("Type Ads: " + type);
        if (string.IsNullOrEmpty(type))
            yield break;

        if (Application.internetReachability == NetworkReachability.NotReachable)
            yield break;

        if (type.Contains("rectangle") && Application.internetReachability != NetworkReachability.NotReachable)
        {
            NendHandler.Instance.SetIconAds(false);
            // The callback hides the ads and restores the icon ad only when neither
            // GameSceneManager.isVideoReward nor isLose is set.
            BlockInput.Instance.Show(()=>
            {
                CloseAds();
                if (!GameSceneManager.isVideoReward && !GameSceneManager.isLose)
                    NendHandler.Instance.SetIconAds(true);
            });
        }

        // Type names must match these strings exactly; any other value shows no ad.
        switch (type)
        {
            case "nend_rectangle":
                NendHandler.Instance.ShowRectangle();
                break;
            case "nend_intersticial":
                NendHandler.Instance.ShowInterstitial();
                break;
            case "admob_rectangle":
                GoogleAdMobHandler.Instance.ShowBanner();
                break;
            case "admob_intersticial":
                GoogleAdMobHandler.Instance.ShowInterstitial();
                break;
            case "imobile_rectangle":
                iMobileHandler.Instance.ShowRectangle();
                break;
            case "imobile_intersticial":
                iMobileHandler.Instance.ShowIntersticial();
                break;
        }
    }

    private void CloseAds()
    {
        NendHandler.Instance.HideRectangle();
        iMobileHandler.Instance.HideRectangle();
        GoogleAdMobHandler.Instance.HideBanner();
    }
}
