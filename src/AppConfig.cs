/*
 * Holds the game's name, store identifiers, game timing constants and store links as a singleton.
 * Its Init builds the store URLs, keeps this object alive across scene loads and then starts the
 * Bootstrap singleton, which runs the rest of the app's startup.
 */
using UnityEngine;

public class AppConfig : MonobehavourSingleton<AppConfig>
{
    public string AppName = "ねこ迷路";
    public string AppVersion = "1.0.0";
    public string BundleAndroid = "com.taldanor.nekomeiro";
    public string BundleIOS = "com.zalvibex.ios.nekomeiro";

    public const string GoogleAnalyticsKeyAndroid = "YOUR_ANDROID_TRACKING_ID";
    public const string GoogleAnalyticsKeyIOS = "YOUR_IOS_TRACKING_ID";

    public const string LobiRannkingID = "count_clear";

    public const string APPLICATION_URL_COMMON = "http://bit.ly/nekomeiro";

    public const int GAME_TIMER = 40;
    public const float GAME_TIME_APPEAR_ADS_ONPAUSE = 1f;
    public const int GAME_ADD_MORE_TIME_ADS = 20;
    public const int GAME_REDUCE_TIME_PER_STAGE = 10;
    public const int GAME_REDUCE_TIME_PER_STAGE_ADS = 5;
    public const int GAME_EATING_FISH = 10;
    public const int GAME_DRINK_COFFEE = 6;
    public const int GAME_COUNTDOWN_VIDEO_ADS = 30;

    /// <summary>
    /// These static URLs stay null until Init has run.
    /// </summary>
    public static string APPLICATION_URL_ANDROID;
    public static string APPLICATION_URL_IOS;

    protected override void Init ()
    {
        // Built from the BundleAndroid field through Instance, so it uses whatever bundle value
        // the singleton holds when Init runs.
        APPLICATION_URL_ANDROID = "https://play.google.com/store/apps/details?id=" + Instance.BundleAndroid;
        APPLICATION_URL_IOS = "https://itunes.apple.com/us/app/neko-mi-lu/id995967923";
        // Keeps the config, and the static URLs set above, available after scene changes.
        DontDestroyOnLoad (gameObject);
        Bootstrap.Instance.Start ();
    }
}
