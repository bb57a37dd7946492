/*
 * Shows one rotating advert icon for a slot once the shared advert loader is ready, and falls back
 * to a default object when the slot has no adverts. Update fetches the slot's adverts once. After
 * that, each refresh request replaces the current icon with the next advert in round-robin order.
 * That position is saved in player prefs, so it carries across sessions.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicAds : MonoBehaviour {

	public AdvertDisplay advertIcon;
	public GameObject defaultAd;
	private AdvertDisplay currentIcon;
	public string slot = "IconAdvert";
	public string defaultPackage = "com.evratro.deerhunter4x4";
	private int queue;
	private bool needInit = true;
	private bool needRefresh;
	
	private List<AdvertData> ads = new List<AdvertData>();
	
	// Use this for initialization
	void Start () {
		queue = PlayerPrefs.GetInt ("dynamicAdsQueue",0);
		if (defaultAd != null)
			defaultAd.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		if (needInit && InHouseAds.instance.ready) {
			ads = InHouseAds.instance.getAdverts (slot);
			if (defaultAd != null && ads != null) {
				defaultAd.SetActive (ads.Count == 0);
			}
			refreshAdvert ();
			needInit = false;
		}
		if (needRefresh) {
			if (ads != null && ads.Count > 0) {
				if (currentIcon != null) {
					Destroy (currentIcon.gameObject);
				}
				
				currentIcon = (AdvertDisplay)Instantiate (advertIcon);
				currentIcon.gameObject.layer = gameObject.layer;
				currentIcon.transform.parent = transform;
				currentIcon.transform.localPosition = Vector3.zero;
				currentIcon.defaultAds = defaultAd;
				// With 3 adverts and queue 2, the third advert shows and queue wraps to 0.
				currentIcon.init (ads [queue % ads.Count]);
				queue = (queue + 1)%ads.Count;
				
				PlayerPrefs.SetInt ("dynamicAdsQueue", queue);
				PlayerPrefs.Save();
			}
			needRefresh = false;
		}
	}
	
	void openDefaultLink(){
		Application.OpenURL("market://details?id="+defaultPackage);
	}
	
	public void refreshAdvert(){
		needRefresh = true;
	}
}
