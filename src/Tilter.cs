/*
 * Turns device tilt into joystick-style values. FixedUpdate samples Input.acceleration while
 * ControlHandler.tilt_enabled is set, and Update maps those samples into xPos and yPos in -1 to 1,
 * with yPos measured around a resting angle. With Persistent.debugTilt set, the values are also
 * sent to Joystick.self.
 */
using UnityEngine;

public class Tilter : MonoBehaviour {

	public static Tilter self;
		
	private float inputAccelX;
	private float inputAccelY;
	private float inputAccelZ;
	
	public float xPos;
	public float yPos;
	
	public float offsetX;
	public float offsetY;

	void Start () {
		
		if (self==null) {
			self = this;
		}
	}
	
	void Update () {
		float dt = Time.deltaTime * 16.0f;
		if (ControlHandler.tilt_enabled) {
			float outY = 0.0f;
			float outX = 0.0f;
			
			float gain = 1.4f;
				
			outY = 0.0f;
			
			float restingY = -0.74f;
			float innerDist = 0;
			
			float deadZone = 0.1f;
			
			//INPUT-Y
			//clamp input
			if (inputAccelY < -1) { 
				inputAccelY = -1;
			}
			//clamp input
			if (inputAccelY > 1) { 
				inputAccelY = 1;
			}
			
			//out of bounds POSITIVE
			if (inputAccelY > restingY && inputAccelY < 0) {
				// Between the resting angle and flat, the distance from rest is divided by
				// restingY and multiplied by gain: -0.37 gives -0.37 / -0.74 = 0.5, times 1.4 =
				// 0.7, capped at 1.
				innerDist = restingY - inputAccelY;
				
				outY = innerDist / restingY;
				
				outY *= gain;
				
				if (outY > 1) {
					outY = 1;
				}
			}
			
			//up
			if (inputAccelY > 0) {
				outY=1.0f;
			}
			
			//out of bounds NEGATIVE
			if (inputAccelY < restingY && inputAccelY > -1) {
				// Below rest, the range down to -1 is only 0.26 wide, so -0.87 gives -0.13 / 0.26
				// = -0.5, times 1.4 = -0.7. Input exactly at -0.74 matches no branch and stays 0.
				innerDist = inputAccelY - restingY;
				
				outY = innerDist / (1+restingY);
				
				
				outY *= gain;
				
				if (outY < -1) {
					outY = -1;
				}
			}
			//down
			if (inputAccelY==-1) {
				outY = -1;
			}
		
			//DEAD ZONE
			if (Mathf.Abs(outY) < deadZone) {
				outY=0;
			}
			yPos = outY;
			
			
			// Tilt within ±0.1 leaves outX at 0. Beyond that, input is divided by fullTiltX, so
			// 0.3 gives 0.4 and 0.9 is clamped to 1.
			float fullTiltX = 0.75f;
			deadZone = 0.1f;
		
			outX = 0;
			
			//INPUT-X
			
			if (Mathf.Abs(inputAccelX) > deadZone) {
			
			
				if (inputAccelX < -deadZone) {
					outX = inputAccelX / fullTiltX;
					
					outY *= gain;
					
					
					if (outX < -1) {
						outX = -1;
					}
				}
				
				if (inputAccelX > deadZone) {
					outX = inputAccelX / fullTiltX;
					
					outY *= gain;
				}
				
				if (outX > 1) {
					outX = 1;
				}
			}
			
			xPos = outX;
			
			
			if (Persistent.debugTilt) {
			if (Time.frameCount % 10 == 0) {
			Debug.Log("IAX "+inputAccelY+" "+innerDist);
			Debug.Log("YP"+yPos+"    "+inputAccelZ);
			}
			}
		}
		
		if (Persistent.debugTilt) {
			if (Joystick.self!=null) {
				if (ControlHandler.tilt_enabled) {
					Joystick.self.setPos(xPos,yPos);
				} else {
					Joystick.self.clearOverride();
				}
			}
		}
	}
	
	void FixedUpdate() {
	
	if (ControlHandler.tilt_enabled) {
			inputAccelX = Input.acceleration.x;
			inputAccelY = Input.acceleration.y;
			inputAccelZ = Input.acceleration.z;
	}
	
	}
	
	
}
