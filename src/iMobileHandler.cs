/*
 * Registers three ad spots with the native ad plugin at Init: the interstitial and the text popup
 * as full-screen, and the rectangle as inline. It then offers show and hide calls for them. The
 * rectangle's view is created once, and after that only its visibility changes, using the view id
 * returned by the first show. iMobileAdInfo holds each spot's ids and that view id.
 */
using UnityEngine;

public class iMobileHandler : MonobehavourSingleton<iMobileHandler>
{
    public iMobileAdInfo intersticialInfo;
    public iMobileAdInfo rectangleInfo;
    public iMobileAdInfo textPopupInfo;

    protected override void Init ()
    {
        intersticialInfo = new iMobileAdInfo () {
            PublisherID = "YOUR_PUBLISHER_ID",
            MediaID = "YOUR_INTERSTITIAL_MEDIA_ID",
            SpotID = "YOUR_INTERSTITIAL_SPOT_ID"
        };

        rectangleInfo = new iMobileAdInfo () {
            AdType = IMobileSdkAdsUnityPlugin.AdType.STANDARDRECTANGLE,
            PublisherID = "YOUR_PUBLISHER_ID",
            MediaID = "YOUR_MEDIA_ID",
            SpotID = "YOUR_RECTANGLE_SPOT_ID"
        };

        textPopupInfo = new iMobileAdInfo () {
            PublisherID = "YOUR_PUBLISHER_ID",
            MediaID = "YOUR_MEDIA_ID",
            SpotID = "YOUR_TEXT_POPUP_SPOT_ID"
        };

        RegisterIMobile (intersticialInfo, true);
        RegisterIMobile (rectangleInfo);
        RegisterIMobile (textPopupInfo, true);
    }

    public void Start ()
    {
        // Showing and then hiding at once creates the rectangle view and stores its id while
        // leaving it hidden, so later ShowRectangle calls only change its visibility.
        ShowRectangle ();
        HideRectangle ();
    }

    private void RegisterIMobile (iMobileAdInfo info, bool isFullScreen = false)
    {
        // Full-screen spots are registered without a view; inline spots are later shown into a
        // placed view.
        if (isFullScreen) {
            IMobileSdkAdsUnityPlugin.registerFullScreen (
                info.PublisherID,
                info.MediaID,
                info.SpotID);
        } else {
            IMobileSdkAdsUnityPlugin.registerInline (
                info.PublisherID,
                info.MediaID,
                info.SpotID);
        }

        // Each spot is started right after it is registered, whichever kind it is.
        IMobileSdkAdsUnityPlugin.start (info.SpotID);
    }

    public void ShowTextPopup ()
    {
        IMobileSdkAdsUnityPlugin.show (textPopupInfo.SpotID);
    }

    public void ShowIntersticial ()
    {
        IMobileSdkAdsUnityPlugin.show (intersticialInfo.SpotID);
    }

    public void ShowRectangle ()
    {
        // Reads AdType.Value, which only rectangleInfo sets. On first use this places the view
        // bottom-centre and keeps its id.
        if (rectangleInfo.AdViewId == null)
            rectangleInfo.AdViewId = IMobileSdkAdsUnityPlugin.show (
            rectangleInfo.SpotID,
            rectangleInfo.AdType.Value,
            IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER,
            IMobileSdkAdsUnityPlugin.AdValignPosition.BOTTOM);
        else
            IMobileSdkAdsUnityPlugin.setVisibility (rectangleInfo.AdViewId.Value, true);
    }

    public void HideRectangle ()
    {
        // Before the first show there is no view id, so hiding does nothing.
        if (rectangleInfo.AdViewId != null)
            IMobileSdkAdsUnityPlugin.setVisibility (rectangleInfo.AdViewId.Value, false);
    }
            
}

/// <summary>
/// Holds one ad spot's plugin ids. A null field marks a value not set yet; AdViewId is filled only
/// when a view is first shown.
/// </summary>
public class iMobileAdInfo
{
    public IMobileSdkAdsUnityPlugin.AdType? AdType { get; set; }
    public int? AdWidth { get; set; }
    public int? AdHeight { get; set; }
    public string PublisherID { get; set; }
    public string MediaID { get; set; }
    public string SpotID { get; set; }
    public int? AdViewId { get; set; }
}
