/*
 * Reads touch, keyboard or gamepad, on-screen joystick, tilt and lever input once per frame into
 * static flags and amounts that other code can read. Update first clears every flag and amount,
 * then sets them from the current input. In analogue mode, the joystick or tilt values (chosen by
 * tilt_enabled) and the lever refine those values. The static show and hide methods toggle the
 * on-screen widgets through the instance stored in self, and they do nothing until Start has run.
 * lastOnWater and lastSpecialBrake keep the previous frame's values so the water-brake buttons are
 * toggled only when those values change.
 */
using UnityEngine;

public class ControlHandler : MonoBehaviour {

  /// <summary>
  /// Rebuilt from false every Update, so a flag is true only for frames in which its input was
  /// seen.
  /// </summary>
  public static bool upDown, downDown, leftDown, rightDown, throttleDown, brakeDown;
  /// <summary>
  /// True while any finger is on btnOtherBrake; it also forces brakeDown.
  /// </summary>
  private static bool specialBrake;
  private static bool lastSpecialBrake;

  /// <summary>
  /// Digital input gives a magnitude of 1, while analogue input gives the absolute axis value once
  /// it passes its threshold.
  /// </summary>
  public static float vertAmount, horzAmount, throttleAmount;

  /// <summary>
  /// Counted up at the end of each Update; because it starts at 0, refresh runs on the first frame
  /// and then on every 50th.
  /// </summary>
  public static int frameCount = 0;

  public GUITexture btnUp;
  public GUITexture btnDown;
  public GUITexture btnLeft;
  public GUITexture btnRight;

  public GUITexture btnThrottle;
  public GUITexture btnBrake;

  public MooClickGT btnOtherBrake;
  public MooClickGT btnOtherOver;

  public GUITexture btnExit;
  public GUITexture btnRestart;

  public GameObject joystick;
  public GameObject otherJoystick;
  public GameObject throttleBackground;

  public GameObject gearSwitch;

  public static bool tilt_enabled;

  private static bool lastOnWater;


  /// <summary>
  /// Set in Start; the static methods check it for null, so they have no effect before then.
  /// </summary>
  public static ControlHandler self = null;

  void Start () {
    self = this;
  }


  /// <summary>
  /// Unlike hideControls, this leaves btnExit, btnRestart and the battery indicators as they are.
  /// </summary>
  public static void hideBottomControls () {
    if (self != null) {
      self.btnUp.gameObject.SetActive(false);
      self.btnDown.gameObject.SetActive(false);
      self.btnLeft.gameObject.SetActive(false);
      self.btnRight.gameObject.SetActive(false);
      self.btnThrottle.gameObject.SetActive(false);
      self.btnBrake.gameObject.SetActive(false);
      self.joystick.gameObject.SetActive(false);
      self.otherJoystick.gameObject.SetActive(false);
      self.throttleBackground.gameObject.SetActive(false);
      self.btnOtherBrake.gameObject.SetActive(false);
      self.btnOtherOver.gameObject.SetActive(false);
      self.gearSwitch.SetActive(false);
    }
  }

  public static void hideControls () {
    if (self != null) {
      self.btnUp.gameObject.SetActive(false);
      self.btnDown.gameObject.SetActive(false);
      self.btnLeft.gameObject.SetActive(false);
      self.btnRight.gameObject.SetActive(false);
      self.btnThrottle.gameObject.SetActive(false);
      self.btnBrake.gameObject.SetActive(false);
      self.joystick.gameObject.SetActive(false);
      self.otherJoystick.gameObject.SetActive(false);
      self.throttleBackground.gameObject.SetActive(false);
      self.btnOtherBrake.gameObject.SetActive(false);
      self.btnOtherOver.gameObject.SetActive(false);
      self.btnExit.gameObject.SetActive(false);
      self.btnRestart.gameObject.SetActive(false);
      self.gearSwitch.SetActive(false);
      BatteryIndicator.hideAll();
    }
  }
  public static void showControls () {

    if (self != null) {

      if (Persistent.analogue) {
        updateJoystick();
        self.otherJoystick.gameObject.SetActive(true);
        self.throttleBackground.gameObject.SetActive(true);
        self.btnOtherBrake.gameObject.SetActive(true);
        // Taken as on water, so the next Update hides the water brake if the plane is not.
        lastOnWater = true;
      } else {
        self.btnUp.gameObject.SetActive(true);
        self.btnDown.gameObject.SetActive(true);
        self.btnLeft.gameObject.SetActive(true);
        self.btnRight.gameObject.SetActive(true);
        self.btnThrottle.gameObject.SetActive(true);
        self.btnBrake.gameObject.SetActive(true);
      }


      // Hidden here; Update shows it only while the water brake is held on water.
      self.btnOtherOver.gameObject.SetActive(false);
      self.btnExit.gameObject.SetActive(true);
      self.btnRestart.gameObject.SetActive(true);

      self.gearSwitch.SetActive(true);
    }
  }


  void Update () {
    if (ControlHandler.frameCount % 50 == 0 && self != null) {
      self.refresh();
    }
    

    upDown = false;
    downDown = false;
    leftDown = false;
    rightDown = false;
    throttleDown = false;

    brakeDown = false;
    specialBrake = false;


    vertAmount = 0;
    horzAmount = 0;
    throttleAmount = 0;


    // Outside play, or without a motorcycle, every flag and amount stays cleared for this frame.
    if (Menu_LevelSelect.playing && Motorcycle_Controller.self != null) {
      foreach (Touch tch in Input.touches) {
        // The direction buttons are hit-tested only in digital mode, but throttle and brake are
        // tested in both modes.
        if (!Persistent.analogue) {
          if (btnUp.HitTest(tch.position)) {
            upDown = true;

          }
          if (btnDown.HitTest(tch.position)) {
            downDown = true;
          }
          if (btnLeft.HitTest(tch.position)) {
            leftDown = true;
          }
          if (btnRight.HitTest(tch.position)) {
            rightDown = true;
          }

          
        }

        if (btnThrottle.HitTest(tch.position)) {
          throttleDown = true;
        }
        if (btnBrake.HitTest(tch.position)) {
          brakeDown = true;
        }
      }

      if (btnOtherBrake.anyFingersDown()) {
        brakeDown = true;
        specialBrake = true;
      }
      

      if (Input.GetButton("Jump")) {
        throttleDown = true;
      }
      // Fire2 counts as brake only when Persistent.isMobile() returns false.
      if (!Persistent.isMobile() && Input.GetButton("Fire2")) {
        brakeDown = true;
      }


      // GetKeyDown is true only on the frame a key goes down, so a held key keeps the flag set
      // only through the raw axis reading.
      if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetAxisRaw("Vertical") > 0) {
        upDown = true;
      }
      if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetAxisRaw("Vertical") < 0) {
        downDown = true;
      }
      if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetAxisRaw("Horizontal") < 0) {
        leftDown = true;
      }
      if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetAxisRaw("Horizontal") > 0) {
        rightDown = true;
      }

      if (upDown || downDown) {
        vertAmount = 1;
      }
      if (leftDown || rightDown) {
        horzAmount = 1;
      }
      if (throttleDown) {
        throttleAmount = 1;
      }
      // Brake also sets throttleAmount to 1, so it is 1 whenever either throttle or brake is held.
      if (brakeDown) {
        throttleAmount = 1;
      }



      if (Persistent.analogue) {

        // Dead zone: axis values from -0.2 to 0.2 add nothing. For example, x = -0.5 sets leftDown
        // and horzAmount 0.5, while x = 0.1 leaves any flag set by keys and the amount of 1. Flags
        // are only ever set here, never cleared.
        float threshold = 0.2f;
        if (!tilt_enabled) {
          if (Joystick.staticPosition.x < -threshold) {
            leftDown = true;
          }
          if (Joystick.staticPosition.x > threshold) {
            rightDown = true;
          }
          if (Joystick.staticPosition.y < -threshold) {
            downDown = true;
          }
          if (Joystick.staticPosition.y > threshold) {
            upDown = true;
          }
          
          
          if (Joystick.staticPosition.x < -threshold) {
            horzAmount = Mathf.Abs(Joystick.staticPosition.x);
          }
          if (Joystick.staticPosition.x > threshold) {
            horzAmount = Mathf.Abs(Joystick.staticPosition.x);
          }
          if (Joystick.staticPosition.y < -threshold) {
            vertAmount = Mathf.Abs(Joystick.staticPosition.y);
          }
          if (Joystick.staticPosition.y > threshold) {
            vertAmount = Mathf.Abs(Joystick.staticPosition.y);
          }
        }

        // Tilt follows the same pattern as the joystick but reads Tilter.self.xPos and yPos, with
        // a separate threshold per axis.
        float tiltThreshold_y = 0.00014f;
        float tiltThreshold_x = 0.000074f;
        if (tilt_enabled) {
          if (Tilter.self.xPos < -tiltThreshold_x) {
            leftDown = true;
          }
          if (Tilter.self.xPos > tiltThreshold_x) {
            rightDown = true;
          }
          if (Tilter.self.yPos < -tiltThreshold_y) {
            downDown = true;
          }
          if (Tilter.self.yPos > tiltThreshold_y) {
            upDown = true;
          }


          if (Tilter.self.xPos < -tiltThreshold_x) {
            horzAmount = Mathf.Abs(Tilter.self.xPos);
          }
          if (Tilter.self.xPos > tiltThreshold_x) {
            horzAmount = Mathf.Abs(Tilter.self.xPos);
          }
          if (Tilter.self.yPos < -tiltThreshold_y) {
            vertAmount = Mathf.Abs(Tilter.self.yPos);
          }
          if (Tilter.self.yPos > tiltThreshold_y) {
            vertAmount = Mathf.Abs(Tilter.self.yPos);
          }
        }
        
        


        if (Time.frameCount % 10 == 0) {
        }



        // Above -0.49, the lever drives forward as throttle or in reverse as brake, depending on
        // BatteryIndicator.goingForward. It also replaces throttleAmount with the lever's amount;
        // at or below -0.49, the lever adds nothing.
        if (Lever.otherStaticPosition.y > -0.49f) {
          if (BatteryIndicator.goingForward) {
            throttleDown = true;
          }
          if (!BatteryIndicator.goingForward) {
            brakeDown = true;
          }
          throttleAmount = getThrottleAmount();
        }

        if (Motorcycle_Controller.self != null) {
          // Changes only on frames where specialBrake flips, and shows btnOtherOver only if the
          // motorcycle is on water.
          if (lastSpecialBrake != specialBrake) {
            self.btnOtherOver.gameObject.SetActive(specialBrake && Motorcycle_Controller.self.onWater);
          }
        }

        // The water brake overrides the lever and buttons: it cancels throttle, forces brake and
        // zeroes throttleAmount, and the clip is requested on every frame it is held.
        if (specialBrake) {
          SoundHandler.playClip(SoundHandler.self.clip_typewriter, true, 1.0f);
          throttleDown = false;
          brakeDown = true;
          throttleAmount = 0f;
        }

      }
    }

    if (Motorcycle_Controller.self != null) {
      // Runs even outside play, so btnOtherBrake follows onWater. Leaving the water also hides
      // btnOtherOver.
      if (Motorcycle_Controller.self.onWater != lastOnWater) {
        btnOtherBrake.gameObject.SetActive(Motorcycle_Controller.self.onWater);
        
        if (!Motorcycle_Controller.self.onWater) {
          btnOtherOver.gameObject.SetActive(false);
        }
      }
    
      lastOnWater = Motorcycle_Controller.self.onWater;
    }
    

    


    
    frameCount ++;
    // Stored last so the next frame can compare against this frame's value.
    lastSpecialBrake = specialBrake;
  }

  public static void updateJoystick () {
    if (self != null) {
      // The plain joystick shows in analogue mode without tilt, or whenever Persistent.debugTilt
      // is set.
      self.joystick.gameObject.SetActive((Persistent.analogue && !tilt_enabled) || Persistent.debugTilt);
    }
  }

  /// <summary>
  /// Recentres the lever and joystick and clears the public flags and amounts. specialBrake is left
  /// alone, since Update clears it on the next frame.
  /// </summary>
  public static void resetJoysticks () {
    Lever.restartJoysticks();
    Joystick.restartJoysticks();

    throttleAmount = 0;
    horzAmount = 0;
    vertAmount = 0;

    throttleDown = false;
    brakeDown = false;

    upDown = false;
    downDown = false;
    leftDown = false;
    rightDown = false;
  }

  /// <summary>
  /// Computes (y + 1) / 2 and takes its absolute value: y = 0 gives 0.5, y = 0.4 gives 0.7, and y =
  /// -0.49, the lowest value Update lets through, gives 0.255.
  /// </summary>
  public static float getThrottleAmount () {
    float result = Lever.otherStaticPosition.y;
    result ++;
    result *= 0.5f;
    result = Mathf.Abs(result);
    return result;
  }

  


  public static void clearMe () {
    if (self != null) {
      hideControls();
    }
  }

  public void refresh () {
  }
}
