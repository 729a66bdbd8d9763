/*
 * Downloads the image for one advert slot. init copies the slot fields and starts the download
 * coroutine, which marks the advert ready once the request completes. The texture is copied into a
 * new Texture2D either right after download or, when convertOnDemand is true, on the first
 * getTexture call.
 */
using UnityEngine;
using System.Collections;

public class IASAdvert : MonoBehaviour {

	public WWW myLoader;
    public bool hasConverted = false;
    public bool added = false;
	
	/// <summary>
	/// Shared by every advert; when true, conversion waits until getTexture is called.
	/// </summary>
	public static bool convertOnDemand = true;
	
	string slotName = "slot_unassigned";
	string imgurl = "img_unassigned";
	string linkurl = "link_unassigned";
	
	/// <summary>
	/// Becomes true only after DownloadStuff finishes, and finished() reports it to callers.
	/// </summary>
	bool mIsReady = false;
	
	public Texture2D tempTex;
	
	
	//-----------------------------------------------------------------------------------
	private static void quickDebug(string inString) {	
	}
	
	
	//-----------------------------------------------------------------------------------
	IEnumerator DownloadStuff() {
	
		quickDebug("Slot " + slotName +  " Attempting to download url - " + imgurl);
		myLoader = new WWW(imgurl);
		yield return myLoader;
		// With on-demand conversion off, the texture is built straight away so a later getTexture
		// only returns it.
		if(!convertOnDemand) convert();
		
		mIsReady = true;

	}
	
	bool isready() {
		
		return mIsReady;	
	}
	
	
	//-----------------------------------------------------------------------------------
	public void init(AdStruct inStruct) 
	{
		parseStruct(inStruct);
		
		// An advert whose link contains this app's bundle id gets no download, so it never becomes
		// ready.
		if(linkurl.IndexOf(StaticBits.bundleID) > -1) {
			Debug.Log ("Ignoring IASAdvert for self: " + linkurl);
		}
		else if(imgurl.IndexOf("http") > -1) {
			StartCoroutine("DownloadStuff");
		}
	}
	
	//-----------------------------------------------------------------------------------
	public bool doneLoading() {
		if(myLoader != null) {
			// progress reaches 1 once the request is done.
			if(myLoader.progress >= 1) 
				return true;
		}
		return false;
	}
	
	
	//-----------------------------------------------------------------------------------
	public void parseStruct(AdStruct inStruct) 
	{
		slotName = inStruct.slotid;
		imgurl = inStruct.imgurl;
		linkurl = inStruct.adurl;
	}
	
	//-----------------------------------------------------------------------------------
	public bool finished() {
		return mIsReady;	
	}
	
	
	//-----------------------------------------------------------------------------------
	public void convert() 
	{
        if (!hasConverted)
        {
            // The flag is set before the null check, so a missing loader texture is logged once
            // and never retried; getTexture then returns null.
            hasConverted = true;
			
			if(myLoader.texture != null) {
				// The copy is ARGB32 with no mipmaps and takes the downloaded image's width and
				// height.
				tempTex = new Texture2D( myLoader.texture.width, myLoader.texture.height, TextureFormat.ARGB32, false);
				
				myLoader.LoadImageIntoTexture(tempTex);
				tempTex.Apply();
			}
			else {
				Debug.Log ("IASAdvert - Loader texture is null : " + slotName);	
			}
        }
    }
	 
	
	//-----------------------------------------------------------------------------------
	public Texture getTexture() 
	{ 
		// Converts lazily on the first request.
		if(hasConverted == false) convert();
		return tempTex;
	}
	
	
	//-----------------------------------------------------------------------------------
	public string getSlotName()   
	{ 
		return slotName;
	}
	
	//-----------------------------------------------------------------------------------
	public string getLinkURL() { 
		return linkurl;
	}
}
