/*
 * Wraps the AppLovin plugin to run one banner and one interstitial. Start configures the SDK,
 * registers this object's name as the listener, preloads an interstitial and shows the banner. The
 * plugin reports back through onAppLovinEventReceived, and its load events set or clear the static
 * interstitialReady flag. showInterstitial plays the ad only when that flag is set; otherwise it
 * sets interstitialQueued, and Update retries every frame until an ad has loaded. Awake publishes
 * the instance, and all callers share the static methods and flags.
 */
using UnityEngine;

public class AVAppLovin : MonoBehaviour {
	
    /// <summary>
    /// Start casts each member to int and passes it to AppLovin.SetAdPosition, with one value for
    /// horizontal and one for vertical.
    /// </summary>
    public enum Position {
        Left = -20000,
        Right = -30000,
        Center = -10000,
        Top = -40000,
        Bottom = -50000
    }
    public static AVAppLovin instance;

	public bool testMode;
	public Position horizontal = Position.Center;
	public Position vertical = Position.Top;
	public string SDKKey = string.Empty;

	public static bool interstitialReady;
	public static bool bannerShown;
	public static bool interstitialQueued;

	// Use this for initialization
	public static string lastEvent = "Waiting Event";
	
	void Start () {
		AppLovin.SetSdkKey(SDKKey);
		AppLovin.InitializeSdk();
		AppLovin.SetUnityAdListener(this.name);
		AppLovin.SetAdPosition((int)horizontal,(int)vertical);
		AppLovin.PreloadInterstitial();
        showBannerAd();
    }

    void Awake()
    {
        instance = this;
    }

    public void onAppLovinEventReceived(string eventID)
    {
        // Uppercasing makes the case labels match whatever casing the plugin sends. lastEvent
        // keeps this uppercased ID for the test panel.
        eventID = eventID.ToUpper();
		switch (eventID) 
		{
		case "LOADEDINTER":
			interstitialReady = true;
			break;
		case "LOADFAILED":
			interstitialReady = false;
			break;
		case "DISPLAYED":
			break;
		case "HIDDENINTER":
			// The next interstitial is loaded; LOADEDINTER sets the ready flag again.
			AppLovin.PreloadInterstitial();
			break;
		case "CLICKED ":
			break;
		case "VIDEOBEGAN":
			break;
		case "VIDEOSTOPPED":
			break;
		case "REWARDAPPROVED":
			break;
		case "REWARDOVERQUOTA":
			break;
		case "REWARDREJECTED":
			break;
		case "REWARDTIMEOUT":
			break;
		}
        lastEvent = eventID; 
	}
	
	public static void showBannerAd()
	{
		// The flag blocks a second ShowAd call while the banner is up; it is set whether or not
		// the call was made.
		if(!bannerShown)
		{
			AppLovin.ShowAd();
		}
		bannerShown = true;
	}

    public static void hideBannerAd()
	{
        if (bannerShown)
        {
			AppLovin.HideAd();
		}
		bannerShown = false;
	}
	
	/// <summary>
	/// For example, a call before any LOADEDINTER only sets interstitialQueued. Update then calls
	/// again with queue true every frame, and the first frame after the load event shows the ad and
	/// clears both flags.
	/// </summary>
	public static void showInterstitial(bool queue = true){
		if (interstitialReady) {
			AppLovin.ShowInterstitial();
			interstitialReady = false;
			interstitialQueued = false;
		}
		else {
			if(queue)
			{
				interstitialQueued = true;
			}
		}
	}

    void OnGUI()
    {
        if (testMode)
        {
			var label = GUI.skin.label;
			var fline = 30;
			GUI.skin.button.fontSize = fline;
            GUI.skin.box.fontSize= fline; label.fontSize= fline;
			float ypos = Screen.height/2;
            if (GUI.Button(new Rect(10, 10 + ypos, 300, 60), "toggle banner"))
            {
                if (bannerShown)
                {
                    hideBannerAd();
                }
                else
                {
                    showBannerAd();
                }
            }
			
			if (interstitialReady)
			{
                if (GUI.Button(new Rect(10, 80 + ypos, 300, 60), "show interstitial")) {
                    AppLovin.ShowInterstitial();
                }
            }
            else
            {
                GUI.Box(new Rect(10, 80 + ypos, 300, 60), "interstitial loading");
            }
			GUI.Box(new Rect(10,150 + ypos,300,300),lastEvent);
        }
    }

	void Update(){
		if (interstitialQueued) {
			showInterstitial();
		}
	}
}
