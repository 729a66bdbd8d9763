using UnityEngine;

public class MooClickGT : MonoBehaviour {
	
	public GUITexture myTex; // we need to locate this
	bool wasDownInside = false;
	int lastNumTouches = 0;
	bool had_period_where_no_fingers_down = false;
	
	/// <summary>
	/// Counts down once per clicked() call; clicks are refused until it drops below zero, after at
	/// least 21 calls.
	/// </summary>
	int clickTimer = 20;
	
	
	void Start () {
		locateTex();
	}
	
	//-----------------------------------------------------------------------------------
	void locateTex() {
		myTex = gameObject.GetComponent<GUITexture>();
		if(myTex==null) {
			Debug.LogError("Null GUITexture on object: " + gameObject); 
		}
	}
	
	public bool anyFingersDown() {
		// Touch platforms test every touch against the button; elsewhere the left mouse button
		// must be held over it.
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			foreach(Touch tou in Input.touches) {
				if(myTex.HitTest(tou.position))
					return true;
			}
		}
		else {
			return (myTex.HitTest(Input.mousePosition) && Input.GetMouseButton(0));	
		}
		return false;
	}
	
	//-----------------------------------------------------------------------------------
	public bool clicked() {
		
		
		if(myTex==null) {
			locateTex();
		}

		// we have a click timer to give ourselves a tiny buffer so the click doesn't happen just after 
		// creating a GUI texture - see Menu_LevelSelect
		if(clickTimer > -1) 
			clickTimer--;

		// block the click if the second camera is on.
		if (Persistent.self.secondCamera.enabled) 
		{
			return false;	
		}
		
		// block the button from counting until such time as the mouse has been up for once
		// or there are no fingers touching at all on the screen
		// we do this because the new GUITextures are created under the finger
		if (!had_period_where_no_fingers_down) {
			// Latches true once nothing is pressed over the button, and is never reset afterwards.
			had_period_where_no_fingers_down = !anyFingersDown();				
		}
		else {
			// if the timer is not up return false, but set the wasDownInside to false
			if(clickTimer > -1) {
				wasDownInside = false;
				return false;
			}
			
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) 
			{
				bool outsideAll = true;
				int newNumTouches = Input.touches.Length;
				foreach(Touch tou in Input.touches) {
					
					if(myTex.HitTest(tou.position)) {
						outsideAll = false;
					}
				}
				
				// if a current touch is inside the button, remember it went down inside
				if(outsideAll == false) wasDownInside = true;
				
				// A touch click: a touch was inside and the touch count dropped since last call,
				// wherever the lifted finger was.
				if(wasDownInside && lastNumTouches > newNumTouches){
					wasDownInside = false;
					lastNumTouches = newNumTouches;
					return true;
				}
				// else it is safe to allow the button to react again
				if(outsideAll == true) wasDownInside = false;
				lastNumTouches = newNumTouches;
			}
			else {
				// A mouse click is a release over the button after a press over it; moving off the
				// button cancels.
				if(myTex.HitTest(Input.mousePosition)) {
					if(Input.GetMouseButton(0)==true) wasDownInside = true;
					
					if(Input.GetMouseButton(0) == false) {
						if(wasDownInside) {
							wasDownInside = false;
							return true;
						}
						else wasDownInside = false;
					}
				}
				else {
					wasDownInside = false;
				}
			}
			
			
		}
		return false;
	}
}
