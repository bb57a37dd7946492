using UnityEngine;
using System.Collections;
using System.IO;

public class AdvertDisplay : MonoBehaviour {
	
	private AdvertData ad;
	private Texture2D image;
	private bool needToLoad;
	
	public GameObject defaultAds;
	
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Only stores the ad. The actual loading starts from the next Update.
	/// </summary>
	public void init(AdvertData ad){
		this.ad = ad;
		needToLoad = true;
	}
	
	private IEnumerator loadImage(){
		image = GetLocalImage();
		if (image == null) {
			Debug.Log ("download new");
			yield return StartCoroutine (DownloadImageToAdvert ());
		} else {
			Debug.Log ("load local");
			imageLoad ();
		}
	}
	
	private void imageLoad(){
		if (image != null) {			
			// The pivot is the image centre at 100 pixels per unit, so a 200x200 image becomes a
			// 2x2 unit sprite centred on this object.
			GameObject advert = tk2dSprite.CreateFromTexture(image, tk2dSpriteCollectionSize.PixelsPerMeter (100), new Rect(0, 0, image.width, image.height),new Vector2(image.width/2, image.height/2));
			advert.transform.parent = transform;
			advert.layer = gameObject.layer;
			advert.transform.localPosition = Vector3.back;
			// The generated collection is parented here so it is destroyed together with this
			// display.
			advert.GetComponent<tk2dSprite>().Collection.transform.parent = transform;
			
			advert.AddComponent<tk2dButton>();
			tk2dButton but = advert.GetComponent<tk2dButton>();
			but.targetScale = 0.99f;
			but.targetObject = gameObject;
			// tk2dButton sends this message to this object when tapped, which reaches openLink.
			but.messageName = "openLink";
			
			needToLoad = false;
		}
	}
	
	void openLink(){
		Debug.Log (ad.adURL+" "+ad.slotid);
		// adURL is used as a store package id, not as a full link.
		Application.OpenURL("market://details?id="+ad.adURL);
	}
	
	// Update is called once per frame
	void Update () {
		if (needToLoad) {
			// Cleared before starting, so each init starts the coroutine once.
			needToLoad = false;
			StartCoroutine (loadImage ());
		}
	}
	
	IEnumerator DownloadImageToAdvert()
	{
		// Start a download of the given URL
		WWW imageDownload = new WWW(ad.imgURL);
		
		// wait until the download is done
		yield return imageDownload;
		
		// if we have an error, get some debug data for later
		if(imageDownload.error != null)
		{
			// On a failed download the default ad is shown and this display removes itself.
			// defaultAds must be assigned before this point.
			defaultAds.SetActive(true);
			Destroy(gameObject);
			Debug.LogError("Image Download error: " + imageDownload.error);
		}
		else
		{
			//create a new blank texture and load the image that was downloaded  into it
			Texture2D texture = new Texture2D(0, 0, TextureFormat.RGBA32, false);
			imageDownload.LoadImageIntoTexture(texture);
			image = texture;
			
			
			// write the downloaded image data to the previously prepared file on the local device
			string cacheFile = GetCacheFile();
			// A null path means the slotid would place the file outside the cache folder. In that
			// case the image is still shown but not cached.
			if (cacheFile != null)
			{
				// The folder may not exist yet. CreateDirectory does nothing if it already does.
				Directory.CreateDirectory(InHouseAds.instance.cachePath);
				FileStream cache = new FileStream (cacheFile,FileMode.Create);
				BinaryWriter w = new BinaryWriter(cache);
				w.Write(image.EncodeToPNG());
				w.Close();
				cache.Close();
			}
			else
			{
				Debug.LogError("Image cache path outside of cache folder: " + ad.slotid);
			}
			
			// make our downloaded image visible in the local client
			imageLoad();
		}
		
		// it's good practice to dispose objects that aren't given to us via the unity loaders, this makes sure unmanaged data is freed.
		imageDownload.Dispose();
		imageDownload = null;
		
		//release any unused textures from memory
		System.GC.Collect();
		
		yield break;
	}
	
	private string GetCacheFile()
	{
		// The trailing separator makes the prefix test match only whole folder names, so a sibling
		// like "HouseAds2/x.png" does not count as inside "HouseAds/".
		string baseDir = Path.GetFullPath(InHouseAds.instance.cachePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		string full = Path.GetFullPath(Path.Combine(baseDir, ad.slotid + ".png"));
		// GetFullPath resolves ".." first, so a slotid such as "../x" leaves the folder and null
		// is returned.
		return full.StartsWith(baseDir, System.StringComparison.Ordinal) ? full : null;
	}
	
	Texture2D GetLocalImage()
	{
		// the image will be inside of the Unity application's persistent data directory
		// Path.Combine is a smart way to mesh together a path and filename into a full filepath
		
		string full = GetCacheFile();
		// check if that file exists
		if (full != null && File.Exists(full))
		{
			// if it does, load the contents of that file into a byte array
			byte[] imageData = File.ReadAllBytes(full);
			
			// create a new blank texture, and load the contents of the local file into it.
			Texture2D image = new Texture2D(1, 1, TextureFormat.RGBA32, false);
			// LoadImage resizes the 1x1 texture to the file's size. A result of 20 pixels or less
			// on either side is treated as a failed load.
			image.LoadImage(imageData);
			
			// return the texture
			if (image != null && image.width > 20 && image.height > 20)
				return image;
			else
				Debug.LogError("AVHouseAdManager.GetLocalImage() - Error loading image: " + full);
		}
		
		// A null return makes loadImage fall back to downloading.
		return null;
	}
}
