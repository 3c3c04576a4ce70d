/*
 * Runs the app's startup from the singleton's Init: it starts the network requests, sets default
 * user values, signs the player in, and starts tracking and every ad SDK. The main menu load
 * depends on the network: offline it is scheduled after a short delay, and online it waits for the
 * verification and campaign replies. The notification text is set separately, when the notice list
 * arrives.
 */
using UnityEngine;

public class Bootstrap : MonobehavourSingleton<Bootstrap>
{
    protected override void Init ()
    {
        ApplicationStart ();
    }

    /// <summary>
    /// Left empty; the startup work runs in Init.
    /// </summary>
    public void Start ()
    {

    }

    private void ApplicationStart ()
    {
        // The network requests go out first, so they are under way while the SDKs start. The first
        // scene is loaded later, from their callbacks or from the delayed Invoke.
        LoadJsonFile ();
        GetUserInfomation ();
        SignIn ();
        LoadAdStoreAppTracking ();
        LoadAdsConfig ();

    }

    private void LoadAdStoreAppTracking ()
    {
        AsatPlugin.iOSAccessCode = "YOUR_ACCESS_CODE";
        AsatPlugin.iOSiAd = true;
        AsatPlugin.sandbox = false;
        AsatPlugin.Track ();
        AsatPlugin.Event ("Application_Start", 1);
        Debug.Log ("*** AdStoreAppTracking - UserId: " + AsatPlugin.getUserId ());
    }

    private void LoadJsonFile ()
    {
        // With no connection the callbacks below would not run, so the menu is loaded directly,
        // 0.1 seconds later, through Invoke by method name.
        if(Application.internetReachability == NetworkReachability.NotReachable) {
            Invoke ("LoadFirstScene", 0.1f);
            return;
        }
        NetworkHandler.Instance.GetAPIAdsSetting (null);

        // The menu loads only after the verification call returns and then the campaign call
        // returns, whatever their success flags are.
        NetworkHandler.Instance.GetAPIVerification (isVerification => {
            NetworkHandler.Instance.GetAPICampaign (isSuccess => {
                LoadFirstScene ();
            });
        });

        NetworkHandler.Instance.GetAPILocalNotification (isSuccess => {
            if(isSuccess && GlobalStatic.notices.Count > 0)
            {
                // With 3 notices, Random.Range(0, 3) picks index 0, 1 or 2, because its int upper
                // bound is exclusive. If contents is empty, the title becomes the body and the app
                // name becomes the heading.
                var notice = GlobalStatic.notices[Random.Range(0, GlobalStatic.notices.Count)];
                DailyNotifyHandler.Instance.SetNotifyAppearance(
                    string.IsNullOrEmpty(notice.contents) 
                    ? AppConfig.Instance.AppName 
                    : notice.title,
                    string.IsNullOrEmpty(notice.contents) ? notice.title : notice.contents);
            }
        });
    }

    private void LoadFirstScene ()
    {
        // Sent to the main thread because it is reached from network callbacks as well as from
        // Invoke.
        Loom.QueueOnMainThread (() => {
            SceneHandler.Instance.Load (SceneType.MainMenu, false);
            BGM_player.Instance.Play();
        });
    }

    private void GetUserInfomation ()
    {
        GlobalStatic.soundVolume = 1f;
    }
    

    private void LoadAdsConfig ()
    {

        UnityAdsHandler.Instance.Start ();
        Applipromotion.Instance.Start ();
        GoogleAnalytics.Instance.Start ();
        AdCropHandler.Instance.Start ();
        iMobileHandler.Instance.Start ();
        NendHandler.Instance.StartHandler ();
        GoogleAdMobHandler.Instance.Start ();

    }

    private void SignIn ()
    {
        // A user who already has a session skips signup.
        if (Kayac.Lobi.SDK.LobiCoreBridge.IsSignedIn ()) {
            Debug.Log ("*** Lobi User already signed in");
            return;
        } 
        var lobiSetting = Resources.Load<LobiSettings>("LobiSettings");
        // The plugin reports back by object name and method name, so these strings must match this
        // object and SignupWithBaseNameCallback below.
        Kayac.Lobi.SDK.LobiCoreAPIBridge.SignupWithBaseName ("(Singleton) Bootstrap", "SignupWithBaseNameCallback", lobiSetting.baseName);
        Debug.Log(string.Format("*** Lobi User need Signup to '{0}' - '{1}' - ClientId: '{2}' - BaseName: '{3}'", "(Singleton) Bootstrap","SignupWithBaseNameCallback",lobiSetting.clientId, lobiSetting.baseName));
    }

    void SignupWithBaseNameCallback (string message)
    {		
        Debug.Log ("*** Lobi SignUp message: " + message);
    }

}
