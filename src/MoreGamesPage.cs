/*
 * Builds a scrollable page of advert icons for the icon slot, which one finger drags vertically.
 * init creates the icons only once, in two columns, and works out how far the holder may scroll.
 * If the loader isn't ready or there are no adverts, it opens a store search page instead. The
 * holder stays hidden until no touch is down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoreGamesPage : MonoBehaviour {
	
	public AdvertDisplay advertIcon;
	
	public Transform anchor;
	public GameObject holder;
	public tk2dSprite bg;
	private float top, bottom;
	private bool ready;
	private bool shouldInit = true;
	private int touchID = -1;
	
	// Use this for initialization
	void Start () {
		bg.transform.localScale = new Vector3(-anchor.position.x*2,anchor.position.y*2,1);
	}
	
	public void init(){
		if (InHouseAds.instance.ready) {
			gameObject.SetActive (true);
			if (shouldInit) {
				List<AdvertData> ads = InHouseAds.instance.getAdverts ("IconAdvert");
				for (int i=0; i<ads.Count; i++) {
					// Icons go in two columns at x -2 and 2, with rows 3 apart, so index 3 gives x
					// 2 and y -5.
					float x = (i % 2) * 4 - 2f;
					float y = -2 + Mathf.FloorToInt ((i / 2)) * -3;
					
					AdvertDisplay icon = (AdvertDisplay)Instantiate (advertIcon);
					icon.gameObject.layer = holder.layer;
					icon.transform.parent = holder.transform;
					icon.transform.localPosition = new Vector3 (x, y, -1);
					icon.init (ads [i]);
				}
				ready = ads.Count > 0;
				
				bottom = holder.transform.position.y;
				// The scroll range grows with the rows. With 5 ads there are 3 rows, so extra is
				// 10 minus twice the starting y, floored at zero.
				float extra = Mathf.Max (0, Mathf.CeilToInt (ads.Count / 2.0f) * 3 + 1 - (bottom * 2));
				top = bottom + extra;
				
				shouldInit = false;
				
				holder.gameObject.GetComponent<tk2dCameraAnchor> ().enabled = false;
			}
			
			if (ready) {
				gameObject.SetActive (true);
				holder.SetActive (false);
				StartCoroutine (showPanel ());
			} else
				Application.OpenURL ("market://search?q=pub:EVRATRO.COM");
		} else {
			Application.OpenURL ("market://search?q=pub:EVRATRO.COM");
		}
	}
	
	IEnumerator showPanel(){
		while (Input.touchCount > 0)
			yield return null;
		holder.SetActive (true);
	}
	
	// Update is called once per frame
	void Update () {
		int count = Input.touchCount;
		if( count > 0){
			while(count > 0){
				count --;
				Touch curTouch = Input.touches[count];
				switch(curTouch.phase)
				{
				case TouchPhase.Began:
					// Only the first finger down is tracked, and setting count to 0 ends the loop
					// for this frame.
					if(touchID == -1){
						touchID = curTouch.fingerId;
						count = 0;
					}
					break;
				case TouchPhase.Moved:
					
					if(touchID == curTouch.fingerId){
						Vector3 p = holder.transform.position;
						p.y = Mathf.Clamp( p.y + curTouch.deltaPosition.y * Time.deltaTime, bottom, top);
						holder.transform.position = p;
						count = 0;
					}
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					if(touchID == curTouch.fingerId){
						touchID = -1;
						count = 0;
					}
					break;
				}
			}
		}else{
			touchID = -1;
		}
		if (Input.GetKeyDown(KeyCode.Escape)) {
			gameObject.SetActive(false);
		}
	}
}
