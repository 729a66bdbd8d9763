/*
 * Sizes and places the on-screen touch buttons. refresh looks up the brake, throttle, left, right,
 * jump, undo and esc objects by name and sets each GUITexture's pixelInset from a 1024x768 layout
 * scaled to the current screen. Start stores the instance in self and lays out once, and clearMe
 * deactivates the whole control object.
 */
using UnityEngine;

public class mobileControlsCS : MonoBehaviour {
	
	public GameObject brake;
	public GameObject throttle;
	public GameObject left;
	public GameObject right;
	public GameObject undo;
	public GameObject jump;
	public GameObject exit;
	
	private float ratioUndoSize;
	private float ratioUndoYPos;
	private float ratioUndoXPos;
	
	private float ratioXsize;
	private float ratioYsize;
	
	private float ratioYsizeBrake;
	private float ratioYposBrake;
	
	private float rationXposThrottle; 
	private float rationXposbrake; 
	private float ratioSizeArrows;
	private float rationYPosArrows;
	private float rationXPosLeftArrow;
	private float rationXPosRightArrow;
	private float ratioYPositionUpArrow;
	private float ratioXPositionUpArrow;
	private float ratioYPosThrottle;
	
	public static mobileControlsCS self;

	//standard values if scaled to 1024/768
	private float standardWidthSizebrakeAndThrottle = 110f;
	private float standardHeightSizeThrottle = 120f;
	private float standardHeightSizebrake = 120f;
	
	private float standardUndoSize = 95f;
	private float standardUndoYPos = 670.9f;
	private float standardUndoXPos = 908.6f;
	
	private float standardUpArrowYPos = 150f;
	private float standardUpArrowXPos = 90f;
	
	private float standardxPosbrake =  878.6f; 
	private float standardxPosThrottle =  878.6f; 
	
	private float standardyPosbrake =  150f; 
	private float standardyPosThrottle =  20f; 
	
	private float standardSizeArrows =  120f;
	private float standardxPosLeftArrows = 15;
	private float standardxPosRightArrows= 170;
	private float standardyPosArrows= 22;
	
	void Start() {
		self = this;
		self.refresh();
	}
		
	public static void clearMe() {
		if (self != null) {
			self.gameObject.SetActive(false);
		}
	}
	
	public void refresh () {
		// GameObject.Find only returns active objects, so each named button must exist and be
		// active when refresh runs, or the GetComponent calls below throw.
		brake = GameObject.Find("brake");
		throttle = GameObject.Find("throttle");
		left = GameObject.Find("left");
		right = GameObject.Find("right");
		undo = GameObject.Find("undo");
		jump = GameObject.Find("jump");
		exit = GameObject.Find("esc");
		
		// Horizontal values scale by Screen.width/1024 and vertical ones by Screen.height/768. At
		// 2048x1536, the arrows become 240 pixels square and sit 44 up, with the left one at x 30
		// and the right one at x 340.
		ratioSizeArrows = Screen.width * standardSizeArrows/1024;
		rationYPosArrows =  Screen.height * standardyPosArrows/768;
		
		ratioYposBrake = Screen.height * standardyPosbrake/768;
		
		ratioYPositionUpArrow = Screen.height * standardUpArrowYPos/768;
		ratioXPositionUpArrow = Screen.width * standardUpArrowXPos/1024;
		
		ratioYPosThrottle = Screen.height * standardyPosThrottle/768;
		
		// Undo size follows screen height for both sides, so the undo and exit buttons stay square
		// on any aspect ratio.
		ratioUndoSize = Screen.height * standardUndoSize/768;
		
		ratioXsize = Screen.width * standardWidthSizebrakeAndThrottle/1024;
		ratioYsize = Screen.height * standardHeightSizeThrottle/768;
		
		ratioYsizeBrake = Screen.height * standardHeightSizebrake/768;
		
		rationXposThrottle = Screen.width * standardxPosThrottle/1024;
		rationXposbrake = Screen.width * standardxPosbrake/1024;
		
		rationXPosLeftArrow = Screen.width * standardxPosLeftArrows/1024;
		rationXPosRightArrow = Screen.width * standardxPosRightArrows/1024;
		
		// Brake and throttle share ratioXsize and ratioYsize, so both are 110x120 at the reference
		// size. They also share an x of 878.6 and differ only in y, 20 versus 150.
		throttle.GetComponent<GUITexture>().pixelInset = new Rect(rationXposThrottle,ratioYPosThrottle,ratioXsize,ratioYsize);
		brake.GetComponent<GUITexture>().pixelInset = new Rect(rationXposbrake,ratioYposBrake,ratioXsize,ratioYsize);
			
				jump.GetComponent<GUITexture>().pixelInset = new Rect(ratioXPositionUpArrow,ratioYPositionUpArrow,ratioSizeArrows,ratioSizeArrows);
			
		left.GetComponent<GUITexture>().pixelInset = new Rect(rationXPosLeftArrow,rationYPosArrows,ratioSizeArrows,ratioSizeArrows);
		right.GetComponent<GUITexture>().pixelInset = new Rect(rationXPosRightArrow,rationYPosArrows,ratioSizeArrows,ratioSizeArrows);
	
		ratioUndoYPos = Screen.height * standardUndoYPos/768;
		ratioUndoXPos = Screen.width * standardUndoXPos/1024;
		undo.GetComponent<GUITexture>().pixelInset = new Rect(ratioUndoXPos,ratioUndoYPos,ratioUndoSize,ratioUndoSize);

		// The exit button's x stays a fixed 20 pixels from the left edge, unscaled, while its y
		// and size match undo.
		exit.GetComponent<GUITexture>().pixelInset = new Rect(20,ratioUndoYPos,ratioUndoSize,ratioUndoSize);
		
			
	}
	
} //end class
