/*
 * Keeps a process-wide cache of slot adverts. Awake calls reset unless IAS is disabled; reset
 * destroys any advert objects and starts a JSON request for this game's slot list. Update polls
 * that request, parses it into AdList and creates one IASAdvert object per slot in pendingAdverts,
 * then moves each advert to downloadedAdverts once its image is ready. simpleAdvert picks a random
 * ready slot, puts its texture on AdvertButton.self and stores its link, and the cache resets
 * itself after thirty minutes or when the JSON request has failed.
 */
using UnityEngine;
using System.Collections.Generic;
// LitJSON is a .NET library for parsing and building JSON strings


public class IASConnect : MonoBehaviour
{
	
	/// <summary>
	/// True from the start of a JSON request until Update sees it complete.
	/// </summary>
	static bool waitingForJSON = false;
	public static WWW jsonWWW;
	
	public static bool has_downloaded_adverts = false;
	
	/// <summary>
	/// Adverts whose image download has finished; only these are searched by isSlotAvailable and
	/// advertFromID.
	/// </summary>
	public static List<IASAdvert> downloadedAdverts;
	/// <summary>
	/// Adverts still downloading, checked every frame in Update.
	/// </summary>
	public static List<IASAdvert> pendingAdverts;
	
	/// <summary>
	/// Time.time of the last parse, used by advertFromID for the thirty-minute reset.
	/// </summary>
	static float lastUpdateTime = 0;
	
	public static bool do_display_when_available = false;
    public static bool do_display_when_available_bottom_left = false;
	
	
	/// <summary>
	/// Guards downloadJSON so that only one request starts per reset.
	/// </summary>
	static bool initialised = false;
	
	void Start() {
		clearDownloadedAdverts();
	}
	
	static void quickDebug(string inString) {
	}

	
	//-----------------------------------------------------------------------------------
	public static void reset() {
		// Clearing first means no adverts from the old list survive into the new one.
		clearDownloadedAdverts();
		// Clearing the flag lets downloadJSON start a new request.
		initialised = false;
		downloadJSON();
	}
	
	
	
	//-----------------------------------------------------------------------------------
	static void clearDownloadedAdverts() {
		
		has_downloaded_adverts = false;
		if(downloadedAdverts!=null) {
			// Both lists are walked from the end, and null entries are skipped.
			for(int i = downloadedAdverts.Count-1; i>-1; i--) {
				if(downloadedAdverts[i]!=null) 
                {
					Destroy(downloadedAdverts[i].gameObject);
				}
			}
		}
		if(pendingAdverts != null) {
			for(int i = pendingAdverts.Count-1; i>-1; i--) {
				if(pendingAdverts[i]!=null) {
                    Destroy(pendingAdverts[i].gameObject);
                }
			}
		}
		// Fresh lists replace the old ones, so callers always find non-null lists after a reset.
		downloadedAdverts = new List<IASAdvert>();
		pendingAdverts = new List<IASAdvert>();
	}
	
	
	private void Awake() {
		if(!Persistent.disableIAS)
			reset();
	}

	
	//-----------------------------------------------------------------------------------
	static void downloadJSON() {
		
		
		if(!Persistent.disableIAS) {
			if(initialised == false){
				
				// An older request is disposed before a new one replaces it.
				if(jsonWWW != null) jsonWWW.Dispose();
				jsonWWW = new WWW("http://ads.example/ad/" + StaticBits.IASID + ".json");
				initialised = true;
				waitingForJSON = true;
			}
		}
	}
	
	
	//-----------------------------------------------------------------------------------
	void Update() {
		
		if(initialised) {
		
			if(jsonWWW != null) {
				// The JSON is parsed on the first frame the request reports complete;
				// waitingForJSON is cleared so it is parsed only once.
				if(waitingForJSON && jsonWWW.progress == 1) {
					initialised = true;	
					waitingForJSON = false;
					
					quickDebug("IASConnect - downloaded JSON data"); 
					parseJSON(jsonWWW.text);
					lastUpdateTime = Time.time;
				}
			}
		
			if(waitingForJSON == false) {
				if(pendingAdverts != null) {
					// Walking backwards lets entries be removed from pendingAdverts during the
					// loop without skipping any.
					for(int i =pendingAdverts.Count-1; i>-1; i-- ) {
						// did any complete this frame? add them in 
						if(pendingAdverts[i].finished() && (pendingAdverts[i].added == false) ) {
							
							IASAdvert tempAdvert = pendingAdverts[i];
                            tempAdvert.added = true;
							downloadedAdverts.Add(tempAdvert);
							pendingAdverts.Remove(tempAdvert);
							has_downloaded_adverts = true;
						}
					}
				}
			}
		}
	}
	
	
	
	//-----------------------------------------------------------------------------------
	static void parseJSON(string inString) {
		
		quickDebug("IASConnect - parsing data " + inString);
	
		// LitJson maps the JSON onto AdList and AdStruct by property name.
		AdList tempList = LitJson.JsonMapper.ToObject<AdList> (inString);	
		
		// A list with no slots, or none at all, downloads nothing, so no adverts appear until the
		// next reset.
		if(tempList != null && tempList.slots!=null && tempList.slots.Count>0) {
			waitingForJSON = false;
			foreach(AdStruct aStruct in tempList.slots) {
				downloadAdvert(aStruct);	
			}
		}
		else {
			quickDebug ("IASConnect - JSON Parsing failed. Oh noes.");	
		}
	}
	
	
	
	//-----------------------------------------------------------------------------------	
	static void downloadAdvert(AdStruct inStruct) {
	
		quickDebug("Downloading adver: " + inStruct.slotid);
		// Each slot gets its own GameObject named after its slot id, which clearDownloadedAdverts
		// destroys on reset.
		GameObject tempOb = new GameObject("Adloader" + inStruct.slotid);
		tempOb.AddComponent<IASAdvert>();
		
		// init runs before the advert joins the pending list, so its download has already been
		// started or skipped.
		tempOb.GetComponent<IASAdvert>().init(inStruct);
		pendingAdverts.Add(tempOb.GetComponent<IASAdvert>());
	}
	
	
	
	
	//-----------------------------------------------------------------------------------
	public static bool isSlotAvailable(string inString) {
		
		foreach(IASAdvert advert in downloadedAdverts) {
			// The match is a case-insensitive substring test, so "1" matches "slot1" and also
			// "slot1a".
			if(advert.getSlotName().ToLower().IndexOf(inString.ToLower())>-1) {
				return true;
			}
		}
        // A JSON request that ended in an error while still awaited triggers a full reset and a
        // new request.
        if (initialised && waitingForJSON && jsonWWW.error != null) // IAS is awkward.. 
        {
            // if we've failed twice in a row, all bets are off..
            // or we pause and lose internet - uh oh! making sure there's never too long without a game reset - so we have
            // fresh adverts if the game is left open for a while.
            reset();
        }
		return false;
	}
	
	
	//---------------------------------------------------------------------------------
	public static bool simpleAdvert(bool mainScreen = false) {
		
		// do the easy grabbing and formatting of posting adverts up onto the AdvertButton
		// simple :)
		
		string slotText = getRandomSlot(mainScreen?"1":"3");
		if(slotText != null && slotText!=string.Empty) 
		{
			IASAdvert tempAdvert = advertFromID(slotText);
			if(tempAdvert!=null) {
				
				// AdvertButton.self has to be set before this runs, because it is used without a
				// null check.
				AdvertButton.self.setTexture(tempAdvert.getTexture());
				
				GUITexture adtex = AdvertButton.self.adTexture;
				if(mainScreen) {
					// These positions are screen fractions, since GUITexture positions are
					// normalised: left of centre on the main screen, centred and higher elsewhere.
					adtex.transform.localPosition = new Vector3(0.2f,0.5f,0f);	
				}
				else {
					adtex.transform.localPosition = new Vector3(0.5f,0.65f,0f);	
				}
				// The link is stored for MenuButton to open when the advert is clicked.
				MenuButton.adURL = tempAdvert.getLinkURL();
				return true;
			}
			else {
				Debug.Log("SimpleAdvert - slot name returned correctly but null IASAdvert");	
			}
		}
		// Any failure hides the button, so a stale advert is never left showing.
		AdvertButton.hide();
		return false;
	}
	
	
	
	//------------------------------------------------------------------------------------
	public static string getRandomSlot(string inString) 
	{
		// Up to eight candidates are collected: the base name plus suffixes "a" to "g".
		List<string> tempList = new List<string>();
		
		if(isSlotAvailable(inString)) { 
			tempList.Add(inString);	
		}
		if(isSlotAvailable(inString+"a")) { 
			tempList.Add(inString+"a");	
		}
		if(isSlotAvailable(inString+"b")) { 
			tempList.Add(inString+"b");	
		}
		if(isSlotAvailable(inString+"c")) { 
			tempList.Add(inString+"c");	
		}
		if(isSlotAvailable(inString+"d")) { 
			tempList.Add(inString+"d");	
		}
		if(isSlotAvailable(inString+"e")) { 
			tempList.Add(inString+"e");	
		}
		if(isSlotAvailable(inString+"f")) { 
			tempList.Add(inString+"f");	
		}
		if(isSlotAvailable(inString+"g")) { 
			tempList.Add(inString+"g");	
		}
		
		if(tempList.Count > 0) {
			// Random.Range with ints excludes the upper bound, so with "3" and "3b" available the
			// index is 0 or 1.
			int randomSlot = Random.Range(0, tempList.Count);
			quickDebug ("getRandomSlot - returning index " + randomSlot + " of " + tempList.Count +  " : " + tempList[randomSlot]);
			return tempList[randomSlot];
		}
		
		// Callers treat an empty result as no advert available.
		return string.Empty;
	}
	
	
	
	//------------------------------------------------------------------------------------
	public static IASAdvert advertFromID(string inString) {
        
        // After 1800 seconds since the last parse, the cache resets and returns null, so
        // simpleAdvert hides the button until new adverts are ready.
        if(Time.time > lastUpdateTime + (30 * 60)) // 30 mins
        {
          reset();
		  quickDebug("IASConnect resetting");
		  return null;
        }
		
		IASAdvert tempReturn = null;
		// take the last downloaded advert whose slot name matches
		foreach(IASAdvert advert in downloadedAdverts) {	
			if(advert.getSlotName().ToLower().IndexOf(inString.ToLower())>-1) {
				tempReturn = advert;
			}
		}
		
		
		if(tempReturn != null) {
			return tempReturn;
		}
		
		quickDebug ("IASConnect - Requested advert does not exist: " + inString);
		return null;
	}
}
