/*
 * Holds one advert's settings, read from the attributes of an XML element. parse fills every field
 * in one pass.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;

public class AdvertData : MonoBehaviour {
	
	public int updateTime;
	public string slotid;
	public string adURL;
	public string imgURL;
	public bool hd;
	public float x;
	public float y;
	public int active;
	public string slot;
	
	// Use this for initialization
	void Start () {
	
	}

	public void parse(XmlReader data){
		updateTime = int.Parse (data.GetAttribute ("updatetime"));
		slotid = data.GetAttribute ("slotid");
		adURL = data.GetAttribute ("adurl");
		imgURL = data.GetAttribute ("imgurl");
		// hd is true only for the exact lowercase text "true"; a missing attribute gives false.
		hd = data.GetAttribute ("hd") == "true";
		x = float.Parse (data.GetAttribute ("x"), CultureInfo.InvariantCulture);
		y = float.Parse (data.GetAttribute ("y"), CultureInfo.InvariantCulture);
		active = int.Parse (data.GetAttribute ("active"));
		
		// slot starts as the full slot id, and the loader's list sort can later replace it with
		// the prefix before the trailing digits.
		slot = slotid;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
