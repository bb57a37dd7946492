using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Collections.Generic;

public class InHouseAds : MonoBehaviour {
	
	private bool m_IsDownloadingNewXML= false;
	private string m_XmlSrc = string.Empty;
	public List<AdvertData> adverts = new List<AdvertData>();
	public bool ready;
	
	private static InHouseAds _instance;
	
	public string cachePath;
	private string xmlCacheFilePath;
	
	// Use this for initialization
	void Start () {
	}
	
	public static InHouseAds instance
	{
		get
		{
			// If this static reference to the game state singleton hasn't been set yet
			// The instance must not exist so create one.
			if (_instance == null)
			{
				_instance = new GameObject().AddComponent<InHouseAds>();
				_instance.gameObject.name = @"\[T]/ [--InHouseAds--] \[T]/";
			}
			
			return _instance;
		}
	}
	
	public void GetXMLFromServer()
	{
		LoadXmlFromCache();
		// Downloads when there is no cached XML or the stored day number is not today's, as days
		// since DateTime.MinValue. Otherwise the cache is parsed directly.
		if (m_XmlSrc == string.Empty || PlayerPrefs.GetInt ("advertUpdate") != (DateTime.Today - DateTime.MinValue).Days) {
			Debug.Log ("download xml");
			StartCoroutine (DownloadXmlFromServer());
		} else {
			ParseXmlFile ();
			// Sorting also rewrites each ad's slot, which getAdverts matches on. It must therefore
			// finish before ready is set.
			adverts.Sort(sort);
			ready = true;
		}
	}
	
	/// <summary>
	/// Always returns a new list. An unknown slot gives an empty list.
	/// </summary>
	public List<AdvertData> getAdverts(string slot){
		List<AdvertData> temp = new List<AdvertData>();
		foreach(AdvertData ad in adverts){
			if(ad.slot == slot){
				temp.Add(ad);
			}
		}
		
		return temp;
	}
	
	private void LoadXmlFromCache()
	{
		// cachePath is only set here, so AdvertDisplay depends on GetXMLFromServer having run
		// first.
		cachePath = Path.Combine(Application.persistentDataPath , "HouseAds/");
		
		xmlCacheFilePath = Path.Combine(cachePath , "advertCache.xml");
		if (File.Exists(xmlCacheFilePath))
		{
			m_XmlSrc = File.ReadAllText(xmlCacheFilePath);
			Debug.Log ("read local");
		}
	}
	
	IEnumerator DownloadXmlFromServer()
	{
		// Prevents overlapping downloads when this is called again while one is running.
		if (m_IsDownloadingNewXML)
			yield break;

		m_IsDownloadingNewXML = true;
		
		// wait 2 seconds before starting the download... this is just to help prevent the download hitting
		// while important things are happening like - Admob.
		yield return new WaitForSeconds(2);
		
		// download the new XML and parse it
		yield return StartCoroutine( DownloadXML(GetUrlForCurrentPlatform()+"/true"));
		// If the download fails, m_XmlSrc still holds any cached text, and that older XML is
		// parsed instead.
		if (m_XmlSrc != string.Empty)
		{
			ParseXmlFile();
			adverts.Sort(sort);
			
			ready = true;
		}
		else
		{
			Debug.LogError("Advert XML source was empty! From link: " + GetUrlForCurrentPlatform()+"/true");
		}
		
		m_IsDownloadingNewXML = false;
	}
	
	/// <summary>
	/// Orders by the slotid prefix, then by the trailing number, so "Icon2" sorts before "Icon10".
	/// Both ads' slot becomes the prefix only when both have trailing digits.
	/// </summary>
	int sort(AdvertData a, AdvertData b){
		int intA = extractInt(a.slotid);
		if(intA >=0){
			int intB = extractInt(b.slotid);
			if( intB >=0){
				string strA = a.slotid.Substring(0, a.slotid.Length - intA.ToString().Length);
				string strB = b.slotid.Substring(0, b.slotid.Length - intB.ToString().Length);
				
				a.slot = strA;
				b.slot = strB;
				int strSort = strA.CompareTo(strB);
				if( strSort == 0){
					return intA.CompareTo(intB);
				}else{
					return strSort;
				}
			}else{
				return a.slotid.CompareTo(b.slotid);
			}
		}else{
			return a.slotid.CompareTo(b.slotid);
		}
	}
	
	/// <summary>
	/// A fully numeric string returns its value. Otherwise the trailing digits are returned, for
	/// example "Icon12" gives 12, and -1 when there are none.
	/// </summary>
	int extractInt(string s){
		int count = 0, num = 0;
		if(int.TryParse(s, out num ))
			return num;
		int index = s.Length;
		int units = 1;
		int temp;
			while(index > 0)
			{
				index--;
				if(int.TryParse(s.Substring(index,1), out temp)){
					num += temp * units;
				units *= 10;
				count++;
				}else
					break;
		}
		if(count > 0)
			return num;
		return -1;
	}
	
	void ParseXmlFile()
{
		
		StringReader stringReader = new StringReader(m_XmlSrc);
		XmlReader reader = XmlReader.Create(stringReader);
		while(reader.Read()){
			if (reader.NodeType == XmlNodeType.Element){
				if(reader.Name == "container"){
					string slot = reader.GetAttribute("slotid");
					if(slot == "showingHouseAds"){
					}
				}
				// One package id is excluded from the list.
				if(reader.Name == "ad" && reader.GetAttribute("adurl") != "com.evratro.sniperhunter4x4"){
					AdvertData ad = new AdvertData();
					ad.parse(reader);
					adverts.Add(ad);
				}
			}
		}
}

	
	private string GetUrlForCurrentPlatform()
	{
		return "http://torriro.com/a/ad/30";
	}
	
	private IEnumerator DownloadXML(string xmlURL)
	{
		// "/true" alone means the base URL was empty.
		if (xmlURL != string.Empty && xmlURL != "/true")
		{
			// Start a download of the given URL
			WWW xmlDownload = new WWW (xmlURL);
			
			// Wait for download to complete
			yield return xmlDownload;
			
			// if we have an error, get some debug data for later
			if (xmlDownload.error != null)
			{
				Debug.LogError("Xml Download Error("+xmlURL+"): " + xmlDownload.error);
			}
			else
			{
				m_XmlSrc = Encoding.UTF8.GetString(xmlDownload.bytes, 0, xmlDownload.bytes.Length);
				
				//save the date of today to the player prefs, so we can check it later to see if we need to update the xml
				PlayerPrefs.SetInt("advertUpdate", (DateTime.Today - DateTime.MinValue).Days);
				PlayerPrefs.Save();

				// write the downloaded XML data to the previously prepared file on the local device
				Directory.CreateDirectory(cachePath);
				File.WriteAllText(xmlCacheFilePath, m_XmlSrc);
				Debug.Log("XML File saved locally to " + xmlCacheFilePath);
			}
		}
		else
		{
			Debug.LogError("Xml download string was empty");
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
