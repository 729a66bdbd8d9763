/*
 * Runs a level as a static state machine stepped on each physics tick. The craft waits still in
 * the pickup area and is nudged into alignment. Passengers walk aboard and are parented to it, and
 * it flies to the exit area. There it is aligned again, and passengers walk off before completion
 * is reported. All progress lives in static fields shared with other scripts, such as LoopScript
 * reading the state and boarding counts, so clearMe must run before a level restarts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class LevelScript : MonoBehaviour 
{
	/// <summary>
	/// Set in Start; most level data is static, so this is needed only to reach the instance
	/// itself.
	/// </summary>
	public static LevelScript self;
	
	/// <summary>
	/// States advance in the order listed; level 21 jumps from STATE_STARTING straight to
	/// STATE_FLIGHT and from flight straight to STATE_FINISHED.
	/// </summary>
	public const int STATE_STARTING = 0;
	public const int STATE_PINCHING = 1;
	public const int STATE_BOARDING = 2;
	public const int STATE_FLIGHT = 3;
	public const int STATE_PINCHING2 = 4;
	public const int STATE_ALIGHTING = 5;
	public const int STATE_FINISHED = 6;
	
	public static int state = STATE_STARTING;
	/// <summary>
	/// The area flags are written outside this class; the last* copies are taken at the end of
	/// FixedUpdate so that entering or leaving an area can be seen as a change on the next step.
	/// </summary>
	public static bool inPickupArea = false;
	public static bool lastInPickupArea = false;
	public static bool inExitArea = false;
	public static bool lastInExitArea = false;
	
	public static GameObject pickupTrigger = null;
	public static GameObject exitTrigger = null;
	
	/// <summary>
	/// Filled by registerPassenger; numPassengers mirrors its length, and boarding and alighting
	/// compare passengersBoarded against that count.
	/// </summary>
	public static List<Passenger> passengers = new List<Passenger>();
	
	/// <summary>
	/// Each hint has a shown flag, set when its message appears, and a hidden flag, set once the
	/// player does what it asks, so each message appears and clears at most once until clearMe.
	/// </summary>
	private static bool shown_hint_throttle = false;
	private static bool hidden_hint_throttle = false;
	private static bool shown_hint_speed = false;
	private static bool hidden_hint_speed = false;
	private static bool shown_hint_takeoff = false;
	private static bool hidden_hint_takeoff = false;
	private static bool shown_hint_waypoint = false;
	private static bool shown_hint_reverse = false;
	private static bool hidden_hint_reverse = false;
	private static bool shown_hint_reduce = false;
	private static bool hidden_hint_reduce = false;
	private static bool shown_hint_brake = false;
	private static bool hidden_hint_brake = false;
	
	private static bool was_in_trigger_area = false;
	/// <summary>
	/// Counts FixedUpdate steps since clearMe; the first hints of levels 1 and 2 wait until it
	/// passes 60.
	/// </summary>
	private static int script_frame_count = 0;
	
	public static int numPassengers = 0;
	public static int passengersBoarded = 0;
	
	/// <summary>
	/// Written by pinchTowardsTrigger; true means the craft docked facing away from the trigger,
	/// which makes alighting passengers turn round and leave from the mirrored side.
	/// </summary>
	public static bool planeIsBackwards = false;
	
	/// <summary>
	/// Counts boarding steps; skipping the boarding walk by input is allowed only after 20 of them.
	/// </summary>
	private static int pinchCount = 0;
	
	void Start() 
	{
		self = this;
	}
	
	/// <summary>
	/// Adds each passenger once; a repeat or a null list only logs, so numPassengers stays equal to
	/// the list length.
	/// </summary>
	public static void registerPassenger(Passenger inPassenger)
	{
		if (passengers != null)
		{
			if (!passengers.Contains(inPassenger))
			{
				passengers.Add(inPassenger);
				numPassengers += 1;
			}
			else
			{
				Debug.Log("trying to add passenger twice");
			}
		}
		else
		{
			Debug.Log("null passenger list");
		}
	}
	
	/// <summary>
	/// The docking and passenger steps run only while a level is playing, the controller exists,
	/// and there is neither a crash nor a finish.
	/// </summary>
	private static bool validState()
	{
		return Menu_LevelSelect.playing && Motorcycle_Controller.self != null && 
					!Motorcycle_Controller.crash && !BodyTrigger.finish;
	}
	
	/// <summary>
	/// Wraps an angle into -180..180 by whole turns; for example 270 becomes -90 and -200 becomes
	/// 160.
	/// </summary>
	private float normalisedRotation(float inRotation)
	{
		float normRot = inRotation;
		while (normRot < -180)
			normRot += 360;
		while (normRot > 180)
			normRot -= 360;
		return normRot;
	}
	
	/// <summary>
	/// Called on each physics step while docked. It turns the craft toward the trigger's heading or
	/// its reverse, whichever is nearer, and pulls it toward a point just off the trigger. It
	/// returns true once the craft is aligned within tolerance and lies within 0.1 of that point.
	/// </summary>
	public bool pinchTowardsTrigger(GameObject inTrigger, Rigidbody planeBody)
	{
		float triggerRotation = normalisedRotation(inTrigger.transform.eulerAngles.y);
		float planeRotation = normalisedRotation(planeBody.transform.eulerAngles.y);
		// Heading of the craft relative to the trigger; after wrapping, a magnitude above 90 means
		// the nose points more away from the trigger than along it.
		float rotation = normalisedRotation(planeRotation - triggerRotation);
		float pinchAmount = 0.0f;
		
		bool positiveDirection = true;
		
		float targetRotation = triggerRotation;
		
		if (Mathf.Abs(rotation) > 90)
		{
			positiveDirection = false;
			// Backward case, aiming 180 degrees off. Example: a rotation of 170 gives 170-180=-10,
			// which is negated to 10; a rotation of -170 gives -10 and keeps that sign.
			pinchAmount = Mathf.Abs(rotation) - 180.0f;
			if (rotation > 0)
			{
				pinchAmount *= -1.0f;
			}
		}
		else
		{
			positiveDirection = true;
			// Forward case: the turn opposes the offset, so a rotation of 30 gives -30.
			pinchAmount = -rotation;
		}
		
		planeIsBackwards = !positiveDirection;
		
		// Angular velocity grows each step by 1% of the remaining error in degrees about world up,
		// so the turn eases off as the error shrinks.
		planeBody.angularVelocity += (Quaternion.identity*(Vector3.up*(pinchAmount * 0.01f )));
		
		bool correctDirection = false;
		
		// Aligned means within 1 degree of the trigger heading, or beyond 178 degrees when docking
		// backwards.
		if (positiveDirection)
			correctDirection = Mathf.Abs(rotation) < 1.0f;
		
		if (!positiveDirection)
			correctDirection = Mathf.Abs(rotation) > 178.0f;
		
		
		
		Vector3 targetPosition = inTrigger.transform.position;
		
		if (positiveDirection)
		{
			// The target point sits 0.15 ahead of the trigger along its forward axis, or 0.15
			// behind it when the craft is backwards.
			targetPosition += inTrigger.transform.forward * 0.15f;
		}
		else
		{
			targetPosition += inTrigger.transform.forward * -0.15f;		
		}
		
		Vector3 towards = targetPosition - planeBody.transform.position;
		
		// A pull proportional to the remaining offset; with hints disabled an extra 5.9 makes it
		// 7.8 times the offset, so docking settles faster.
		planeBody.AddForce(towards*1.9f);
		
		if (Persistent.disableHints)
		{
			planeBody.AddForce(towards*5.9f);
		}
		
		return correctDirection && towards.magnitude < 0.1f;
	}
	
	/// <summary>
	/// Returns every static field to its starting value for a fresh level; passengers still listed
	/// are destroyed and removed, and a new list replaces the old one.
	/// </summary>
	public static void clearMe()
	{
		state = STATE_STARTING;
		
		inPickupArea = false;
		lastInPickupArea = false;
		inExitArea = false;
		lastInExitArea = false;
		
		shown_hint_throttle = false;
		hidden_hint_throttle = false;
		shown_hint_speed = false;
		hidden_hint_speed = false;
		shown_hint_takeoff = false;
		hidden_hint_takeoff = false;
		shown_hint_waypoint = false;
		
		shown_hint_reverse = false;
		hidden_hint_reverse = false;
		shown_hint_reduce = false;
		hidden_hint_reduce = false;

		shown_hint_brake = false;
		hidden_hint_brake = false;

		
		was_in_trigger_area = false;
		script_frame_count = 0;
		
		numPassengers = 0;
		passengersBoarded = 0;
		
		if (passengers != null)
		{
			// Walks from the end so that RemoveAt never shifts an entry not yet visited.
			for (int i = passengers.Count-1; i >= 0; --i)
			{
				if (passengers[i] != null)
				{
					GameObject.Destroy(passengers[i]);
				}
				passengers.RemoveAt(i);
			}
		}
		passengers = new List<Passenger>();
		
		pinchCount = 0;
	}
	
	/// <summary>
	/// Each state block is a separate if, so a state set in one block is handled by the later
	/// blocks in the same step; for example, finishing the dock in STATE_PINCHING runs the first
	/// boarding step at once.
	/// </summary>
	void FixedUpdate()
	{
		if (state == STATE_STARTING)
		{
			// In the editor, holding B moves the craft onto the pickup trigger.
			if (Persistent.inEditor && Input.GetKey(KeyCode.B))
			{	// DEBUG
				Motorcycle_Controller.self.body.transform.position = pickupTrigger.transform.position;
			}
			
			if (validState())
			{
				// Level 21 has no boarding: it goes straight to flight, clears the pickup beacons
				// and registers the islands with the radar.
				if (Menu_LevelSelect.currentLevelID == 21)
				{
					state = STATE_FLIGHT;
					pickupTrigger.GetComponent<BoardingTriggers>().clearBeacons();
					
					MeshRadar.tryRegister("island_a_crescent");
					MeshRadar.tryRegister("island_b_horseshoe");
					MeshRadar.tryRegister("island_c_lighthouse");
					MeshRadar.tryRegister("island_d_volcanoes");
					MeshRadar.tryRegister("island_e_lakeside");
					MeshRadar.tryRegister("island_f_starfish");
					MeshRadar.tryRegister("island_g_seahorse");
					MeshRadar.tryRegister("island_h_rocky");
					MeshRadar.tryRegister("island_i_wifi");
					MeshRadar.tryRegister("island_j_lonelyisland");
				}
				
				float flySpeed = Motorcycle_Controller.self.body.velocity.magnitude;
				// Below 1 unit per second counts as stopped; with hints disabled the craft need
				// not stop to start docking.
				bool isStationary = flySpeed < 1.0f;
				
				if (inPickupArea && (isStationary || Persistent.disableHints))
				{
					BatteryIndicator.hideAll();
				
					// Guidance beacons switch from the pickup to the exit.
					pickupTrigger.GetComponent<BoardingTriggers>().clearBeacons();
					if (exitTrigger)
					{
						exitTrigger.GetComponent<BoardingTriggers>().showBeacons();
					}
					
					state = STATE_PINCHING;
				}
				else
				{
					
					// Level 2 hint: shown after 60 steps and cleared by throttle, vertical or
					// horizontal input above 0.1.
					if (Menu_LevelSelect.currentLevelID == 2 && !Persistent.disableHints)
					{
						if (!shown_hint_throttle)
						{
							if (script_frame_count > 60)
							{
								shown_hint_throttle = true;
								BatteryIndicator.flashIndefinite("Find pickup on radar (Green Dot)",false,false,false,true,false,false);
							}
						}
						else if (!hidden_hint_throttle)
						{
							if (ControlHandler.throttleAmount > 0.1f || ControlHandler.vertAmount > 0.1f || ControlHandler.horzAmount > 0.1f)
							{
								hidden_hint_throttle = true;
								BatteryIndicator.hideAll();
							}
						}
					}
					if (Menu_LevelSelect.currentLevelID == 1 && !Persistent.disableHints)
					{
						if (!shown_hint_throttle)
						{
							if (script_frame_count > 60)
							{
								shown_hint_throttle = true;
								BatteryIndicator.flashIndefinite("Throttle up to the boarding area.", true,false,false,false,false,false);
							}
						}
						else if (!hidden_hint_throttle)
						{
							if (ControlHandler.throttleAmount > 0.55f)
							{
								hidden_hint_throttle = true;
								BatteryIndicator.hideAll();
							}
						}
						
						// The brake hint appears when the squared distance to the pickup drops
						// below 22, about 4.7 units, and is skipped once the overshoot hint has
						// closed the brake pair.
						if (!shown_hint_speed && !hidden_hint_brake)
						{
							if (!shown_hint_brake)
							{
								float distance = (pickupTrigger.transform.position - Motorcycle_Controller.self.transform.position).sqrMagnitude;
								if (distance < 22)
								{
									shown_hint_brake = true;
									BatteryIndicator.flash("You can brake to slow down.", false,false,false,false,false,true);
								}
							}
							else if (!hidden_hint_brake)
							{
								if (BatteryIndicator.isFlashing && ControlHandler.brakeDown)
								{
									BatteryIndicator.hideAll();
									hidden_hint_brake = true;
								}
							}
						}
						
						if (!shown_hint_speed)
						{
							// Leaving the pickup area while on water means an overshoot; the
							// earlier hint pairs are marked done so they cannot reappear over this
							// one.
							if (!inPickupArea && lastInPickupArea && Motorcycle_Controller.self.onWater)
							{
								shown_hint_speed = true;
								shown_hint_throttle = true;
								hidden_hint_throttle = true;
								hidden_hint_brake = true;
								BatteryIndicator.flashIndefinite("Reverse if you overshoot", false, false,true,false,false,false);
							}
						}
						else if (!hidden_hint_speed)
						{
							if ((inPickupArea && isStationary) || !BatteryIndicator.goingForward || ControlHandler.brakeDown)
							{
								hidden_hint_speed = true;
								BatteryIndicator.hideAll();
							}
						}
					}
				}
			}
		}
		
		
		if (state == STATE_PINCHING)
		{
			if (validState())
			{			
				ControlHandler.resetJoysticks();
				bool nudgeFinished = pinchTowardsTrigger(pickupTrigger, Motorcycle_Controller.self.body);
				
				if (nudgeFinished)
				{
					
					if (Menu_LevelSelect.currentLevelID == 1)
					{
						BatteryIndicator.flash("Passengers are boarding...", false,false,false,false,false,false);
					}
					
					if (Menu_LevelSelect.currentLevelID == 2)
					{
						if (!ControlHandler.tilt_enabled)
						{
							BatteryIndicator.flash("Wiggle to skip...", false,true, false,false,false,false);
						}
						else
						{
							BatteryIndicator.flash("Tilt to skip...", false,false, false,false,false,false);
						}
					}
					
					// Passengers start walking, and the throttle hint pair is cleared so that it
					// can be reused for the flight hint.
					state = STATE_BOARDING;
					
					foreach (Passenger passenger in passengers)
					{
						passenger.walk();
					}
					
					shown_hint_throttle = false;
					hidden_hint_throttle = false;
				}
			}
		}
		
		
		if (state == STATE_BOARDING)
		{
			if (validState())
			{
				if (Menu_LevelSelect.currentLevelID == 1)
				{
					ControlHandler.resetJoysticks();
				}
				
				// The craft keeps being held at the dock while passengers walk to it.
				pinchTowardsTrigger(pickupTrigger, Motorcycle_Controller.self.body);
		
				// Recounted from zero every step: each passenger already within reach adds one
				// again below.
				passengersBoarded = 0;
				
				if (passengersBoarded < numPassengers)
				{
					foreach (Passenger passenger in passengers)
					{
						// Passengers face the boarding point, with only the yaw kept so they stay
						// upright.
						passenger.transform.LookAt(Motorcycle_Controller.self.jetiTarget.transform);
						passenger.transform.eulerAngles = new Vector3(0,passenger.transform.eulerAngles.y,0);
						
						Vector3 delta = Motorcycle_Controller.self.jetiTarget.transform.position - passenger.transform.position;
						delta = new Vector3(delta.x, 0, delta.z);
						float dist = delta.magnitude;
						if (Persistent.disableHints)
						{
							dist = 0;
						}
						
						// Within 0.1 horizontally a passenger boards and is hidden; within 0.25 it
						// climbs and steps forward by 0.003 per step; farther out it walks 0.003
						// times its walkScale. With hints disabled the distance is forced to 0, so
						// everyone boards in one step.
						if (dist < 0.1)
						{
							passenger.boarded = true;
							
							passenger.gameObject.SetActive(false);
							
							++passengersBoarded;
						}
						else if (dist < 0.25)
						{
							passenger.transform.position += new Vector3(0,0.003f,0);
							passenger.transform.position += passenger.transform.forward*0.003f;
						}
						else 
						{
							passenger.transform.position += passenger.transform.forward*0.003f*passenger.walkScale;
						}
						
					}
					
					pinchCount += 1;
					
					// From level 2 on, after 20 boarding steps, stick input above 0.1, or a tilt
					// above 0.284 with tilt enabled, boards everyone at once.
					if (Menu_LevelSelect.currentLevelID > 1 && pinchCount > 20)
					{
						if ((!ControlHandler.tilt_enabled && (ControlHandler.horzAmount > 0.1f || 
						                                     ControlHandler.vertAmount > 0.1f))
						    || (ControlHandler.tilt_enabled && ControlHandler.horzAmount > 0.284f))
						{
							foreach (Passenger passenger in passengers)
							{
								passenger.transform.parent = Motorcycle_Controller.self.body.transform;
								passenger.transform.localPosition = new Vector3(-5.00f, 16.9f, -6.8f);
								passenger.transform.localEulerAngles = new Vector3(0,-90,0);
								passenger.boarded = true;
								passenger.gameObject.SetActive(false);
							}
							passengersBoarded = numPassengers;
							BatteryIndicator.hideAll();
						}
					}
					
					// Once everyone is aboard, passengers are parented to the craft body at a
					// fixed local seat, the exit beacons appear and flight begins.
					if (passengersBoarded == numPassengers)
					{
						state = STATE_FLIGHT;
						
						foreach (Passenger passenger in passengers)
						{
							passenger.transform.parent = Motorcycle_Controller.self.body.transform;
							
							
							
							passenger.transform.localPosition = new Vector3(-5.00f, 16.9f, -6.8f);
							passenger.transform.localEulerAngles = new Vector3(0,-90,0);
						}
						
						if (exitTrigger)
						{
							exitTrigger.GetComponent<BoardingTriggers>().showBeacons();
						}
						
						shown_hint_throttle = false;
						hidden_hint_throttle = false;
						BatteryIndicator.goingForward = true;
						BatteryIndicator.force_update();
					}
				}
			}
		}
		
		
		if (state == STATE_FLIGHT)
		{
			if (Persistent.inEditor && Input.GetKey(KeyCode.B))
			{	// DEBUG
				// In the editor, holding B moves the craft onto the exit trigger.
				Motorcycle_Controller.self.body.transform.position = exitTrigger.transform.position;
			}
			
			
			
			float flySpeed = Motorcycle_Controller.self.body.velocity.magnitude;
			bool isStationary = flySpeed < 1.0f;
			
			// Stopping in the exit area ends the flight; level 21 finishes here and shows the
			// level menu, while other levels go on to dock at the exit.
			if (inExitArea && (isStationary || Persistent.disableHints))
			{
				BatteryIndicator.hideAll();
				
				exitTrigger.GetComponent<BoardingTriggers>().clearBeacons();
				
				if (Menu_LevelSelect.currentLevelID == 21)
				{
					state = STATE_FINISHED;
					Menu_LevelSelect.show(false);
				}
				else
				{
					state = STATE_PINCHING2;
				}
			}
			else
			{
				// Level 1 flight hints: throttle first, then takeoff once engine power passes
				// half, then waypoints once altitude exceeds 2.
				if (Menu_LevelSelect.currentLevelID == 1 && !Persistent.disableHints)
				{
					if (!shown_hint_throttle)
					{
						shown_hint_throttle = true;
						BatteryIndicator.flashIndefinite("Throttle up to max speed!", true, false, false,false,false,false);
					}
					else if (!hidden_hint_throttle)
					{
						if (ControlHandler.throttleAmount > 0.8f)
						{
							hidden_hint_throttle = true;
							BatteryIndicator.hideAll();
						}
					}
					
					if (hidden_hint_throttle)
					{
						if (!shown_hint_takeoff)
						{
							if (Motorcycle_Controller.self.enginePercent > 0.5f)
							{
								shown_hint_takeoff = true;
								
								if (!ControlHandler.tilt_enabled)
								{
									BatteryIndicator.flashIndefinite("Pull back the flight stick to take off!", false, true,false,false,false,false);
								}
								else
								{
									BatteryIndicator.flashIndefinite("Tilt back to take off!", false, false,false,false,true,false);
								}
							}
						}
						else if (!hidden_hint_takeoff)
						{
							if (ControlHandler.vertAmount < -0.4f || ControlHandler.downDown)
							{
								hidden_hint_takeoff = true;
								BatteryIndicator.hideAll();
							}
						}
					}
					
					
					
					if (!shown_hint_waypoint && Motorcycle_Controller.altitude > 2.0f)
					{
						// Reaching altitude implies takeoff, so the takeoff hint pair is closed as
						// well.
						shown_hint_takeoff = true;
						hidden_hint_takeoff = true;
						
						shown_hint_waypoint = true;
						BatteryIndicator.flash("Hit every waypoint for full score!", false, false,false,false,false,false);
					}
					
					
					if (!shown_hint_reduce)
					{
						// At waypoint id 5 with throttle above 0.2 the player is told to slow
						// down; the message clears once throttle is 0.2 or less.
						if (LoopScript.currentId == 5 && ControlHandler.throttleAmount > 0.2f)
						{
							shown_hint_reduce = true;
							BatteryIndicator.flashIndefinite("Start reducing speed!", true, false, false,false,false,false);
						}
					}
					else if (!hidden_hint_reduce)
					{
						if (ControlHandler.throttleAmount <= 0.2f)
						{
							hidden_hint_reduce = true;
							BatteryIndicator.hideAll();
						}
					}

				// The reverse hint appears on stopping in the exit area or moving backwards, and
				// clears when the craft is not going forward.
				if (!shown_hint_reverse)
				{
					if ((inExitArea && isStationary) || !BatteryIndicator.goingForward)
					{
						shown_hint_reverse = true;
						BatteryIndicator.flashIndefinite("Reverse if you overshoot!", false, false,true,false,false,false);
					}
				}
				else if (!hidden_hint_reverse)
				{
					if (!BatteryIndicator.goingForward)
					{
						hidden_hint_reverse = true;
						BatteryIndicator.hideAll();
					}
				}
				}
			}

		}
		
		
		if (state == STATE_PINCHING2)
		{
			if (validState())
			{			
				ControlHandler.resetJoysticks();
				bool nudgeFinished = pinchTowardsTrigger(exitTrigger, Motorcycle_Controller.self.body);
				
				if (nudgeFinished)
				{
					state = STATE_ALIGHTING;
					
					
					// Hidden passengers reappear and walk off; if the craft docked backwards, each
					// is turned 180 degrees and has its local x mirrored so it leaves from the
					// other side.
					foreach (Passenger passenger in passengers)
					{
						if (planeIsBackwards)
						{
							Debug.Log("the plane is backwards (exit)");
							passenger.transform.localEulerAngles += new Vector3(0,180,0);
							passenger.transform.localPosition = new Vector3(passenger.transform.localPosition.x*-1.0f, passenger.transform.localPosition.y, passenger.transform.localPosition.z);
							
						}
						
						passenger.gameObject.SetActive(true);
						passenger.walk();
					}
				}
			}
		}
		
		
		if (state == STATE_ALIGHTING)
		{
			if (validState())
			{
				ControlHandler.resetJoysticks();
				pinchTowardsTrigger(exitTrigger, Motorcycle_Controller.self.body);
				
				// In this state passengersBoarded counts the passengers who have walked clear,
				// recounted on every step.
				passengersBoarded = 0;
				
				if (passengersBoarded < numPassengers)
				{
					foreach (Passenger passenger in passengers)
					{
						Vector3 delta = Motorcycle_Controller.self.jetiTarget.transform.position - passenger.transform.position;
						delta = new Vector3(delta.x, 0, delta.z);
						float dist = delta.magnitude;
						if (Persistent.disableHints)
						{
							dist = 3;
						}
						
						// Near the boarding point a passenger steps forward and descends while
						// still above it; within 1 unit it walks at its walkScale; beyond that it
						// idles and counts as off. With hints disabled the distance is forced to
						// 3, so everyone counts at once.
						if (dist < 0.25)
						{
							if (passenger.transform.position.y > Motorcycle_Controller.self.jetiTarget.transform.position.y)
							{
								passenger.transform.position -= new Vector3(0,0.003f,0);
							}
							passenger.transform.position += passenger.transform.forward*0.003f;
						}
						else if (dist < 1.0)
						{
							passenger.transform.position += passenger.transform.forward*0.003f*passenger.walkScale;
						}
						else 
						{
							passenger.idle();
							++passengersBoarded;
						}
					}
					
					// Once everyone is off, the state leaves STATE_ALIGHTING, so LevelComplete is
					// reported only once.
					if (passengersBoarded == numPassengers)
					{
						state = STATE_FINISHED;
						
						Menu_LevelSelect.LevelComplete();
					}
				}
			}
		}
		
		
		
		++script_frame_count;	
		
		if (inExitArea && !lastInExitArea)
		{
			Debug.Log("trigger exit area");
		}
		
		// Copied last, so the next step's checks compare against this step's values.
		lastInPickupArea = inPickupArea;
		lastInExitArea = inExitArea;
	}
}
