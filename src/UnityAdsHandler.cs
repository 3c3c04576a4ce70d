/*
 * Initializes the ads SDK with a game id for each platform and plays video ads, telling the caller
 * whether the video played to the end.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsHandler : MonobehavourSingleton<UnityAdsHandler>
{    
    private Action<bool> onFinishVideo;

    protected override void Init ()
    {
        Advertisement.Initialize (Application.platform == RuntimePlatform.Android ? "YOUR_ANDROID_GAME_ID" : "YOUR_IOS_GAME_ID", false);
    }

    public void Start ()
    {
    }

    public void ShowAds (Action<bool> onFinishVideo)
    {
        // If no ad is ready, nothing is shown and the callback is neither stored nor called.
        if (Advertisement.isReady ()) {
            this.onFinishVideo = onFinishVideo;
            var option = new ShowOptions ();
            option.resultCallback = OnVideoCallback;
            Advertisement.Show (options: option);
        } 
    }
   
    public bool IsReady {
        get{ return Advertisement.isReady (); }
    }

    public void OnVideoCallback (ShowResult result)
    {        
        // Only ShowResult.Finished reports true; a skipped or failed result reports false.
        if (onFinishVideo != null)
            onFinishVideo (result == ShowResult.Finished);
    }
}
