/*
 * Test harness that starts the shared advert XML load and hides the more-games page. It shows the
 * loader's status and requests a new rotating advert on a button press or the space key.
 */
using UnityEngine;

public class demo : MonoBehaviour {

	public MoreGamesPage moreGames;
	public DynamicAds dynamicAds;
	// Use this for initialization
	void Start () {
		InHouseAds.instance.GetXMLFromServer();
		moreGames.gameObject.SetActive(false);
	}

	void moreGamesScreen(){
		moreGames.init ();
	}
	
	void OnGUI(){
		GUI.Label(new Rect(10, 10, 500, 400), "READY: " + InHouseAds.instance.ready + "\nads: " + InHouseAds.instance.adverts.Count);
		
		if (GUI.Button (new Rect (10, 70, 200, 50), "Refresh Advert")) {
			dynamicAds.refreshAdvert ();
		}
	}	
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Space)) {
			dynamicAds.refreshAdvert ();
		}
	}
}
