// Stand-in for the AppLovin ad network plug-in: nothing is fetched or shown. Each call answers with
// the event the network would send, by SendMessage to the listener object in the next frame.
using UnityEngine;

public static class AppLovin
{
    static string listener;

    public static void SetSdkKey(string sdkKey) { }
    public static void InitializeSdk() { }
    public static void SetUnityAdListener(string gameObjectName) => listener = gameObjectName;
    public static void SetAdPosition(int horizontal, int vertical) { }
    public static void PreloadInterstitial() => Send("LOADEDINTER");
    public static void ShowAd() => Debug.Log("AppLovin: banner shown");
    public static void HideAd() => Debug.Log("AppLovin: banner hidden");

    public static void ShowInterstitial()
    {
        Debug.Log("AppLovin: interstitial shows");
        Send("DISPLAYED");
        Send("HIDDENINTER");
    }

    static void Send(string eventName) =>
        Host.NextFrame.Add(() => GameObject.Find(listener)?.SendMessage("onAppLovinEventReceived", eventName));
}
