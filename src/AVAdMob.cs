using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Wrapper around the AdMob plugin's interstitial: one is kept loading, and the next is asked for
/// when it closes.
/// </summary>
public class AVAdMob : MonoBehaviour {

	public static AVAdMob instance;

	public string interstitialID = string.Empty;

	private InterstitialAd interstitial;

	void Awake()
	{
		instance = this;
	}

	public void init()
	{
		interstitial = new InterstitialAd(interstitialID);
		interstitial.OnAdFailedToLoad += onAdFailedToLoad;
		interstitial.OnAdClosed += onAdClosed;
		requestInterstitial();
	}

	private void requestInterstitial()
	{
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	private void onAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log("AdMob interstitial failed to load: " + args.Message);
	}

	private void onAdClosed(object sender, System.EventArgs args)
	{
		requestInterstitial();
	}

	public void showInterstitial()
	{
		if (interstitial.IsLoaded())
			interstitial.Show();
		else
			requestInterstitial();
	}
}
