/*
 * Runs one flight waypoint ring, or a radar beacon when isBeacon is set. Rings share the static
 * currentId: only the ring whose id matches it while LevelScript is in flight is lit, pulses and
 * is re-registered on the radar. Touching that ring advances currentId to the next one. Rings stay
 * scaled to zero until all passengers have boarded. Touching the isLast ring while it is current
 * sets did_get_all_loops, and reset must run before a new level.
 */
using UnityEngine;

public class LoopScript : MonoBehaviour 
{
	public GameObject innerRing;
	public GameObject outerRing;
	
	/// <summary>
	/// Id of the ring to fly through next; highestId holds the largest ring id seen in Start.
	/// </summary>
	public static int currentId = 0;
	public static int highestId = 0;
	public int id;
	public bool isLast = false;
	public bool isLanding = false;
	
	public bool isBeacon = false;
	
	[HideInInspector]
	public bool isCurrent = false;
	
	public static bool did_get_all_loops = false;
	
	private float totalTime = 0;
	private float scaleVal = 1.0f;
	private bool lastCurrent = false;
	
	private bool playersCollected = false;
	private bool lastPlayersCollected = false;
	private bool doneInitialDeactivation = false;
	
	private Vector3 initialScale = Vector3.one;
	
	private bool shownReverseHint = false;
	
	public static void reset()
	{
		currentId = 0;
		did_get_all_loops = false;
		highestId = 0;
	}
	
	void Start() 
	{
		if (isBeacon)
		{
			MeshRadar.registerTarget(gameObject, false);
		}
		else
		{
			deactivateMe();
			
			if (id > highestId)
				highestId = id;
		}
	}

	/// <summary>
	/// A ring counts as current only during LevelScript flight, which also makes planeContact
	/// ignore rings outside flight.
	/// </summary>
	public bool checkCurrent()
	{
		return currentId == id && LevelScript.state == LevelScript.STATE_FLIGHT;
	}
	
	void FixedUpdate() 
	{	
		if (playersCollected)
		{
			if (!isBeacon)
			{
				isCurrent = checkCurrent();
				
				// On becoming current the ring lights up and is registered again on the radar with
				// the flag set to true; on losing that status it is dimmed and removed from the
				// radar.
				if (isCurrent && !lastCurrent)
				{
					activateMe();
					MeshRadar.removeTarget(gameObject);
					MeshRadar.registerTarget(gameObject, true);
				}
				else if (lastCurrent && !isCurrent)
				{
					deactivateMe();
					MeshRadar.removeTarget(gameObject);
				}
				
				if (isCurrent && outerRing != null)
				{
					totalTime += Time.fixedDeltaTime;
					// Scale pulses between 1 and 1.2 while the outer ring spins 30 degrees per
					// second.
					scaleVal = 1.0f + Mathf.Abs(Mathf.Sin(totalTime*2)*0.2f);
					
					outerRing.transform.localScale = new Vector3(scaleVal,scaleVal,1);
					outerRing.transform.localEulerAngles = new Vector3(0,0,totalTime*30);
				}
			}
			lastCurrent = isCurrent;
		}
		else
		{
			bool playersReady = LevelScript.numPassengers > 0 && 
					LevelScript.passengersBoarded == LevelScript.numPassengers;
			
			// playersReady must also have held on the previous step, so unhiding lags boarding by
			// one step; until then the first pass hides the ring once.
			if (playersReady && lastPlayersCollected)
			{	// DELAY
				unHideMe();
				playersCollected = true;
			}
			else if (!doneInitialDeactivation)
			{
				doneInitialDeactivation = true;
				hideMe();
			}
			
			lastPlayersCollected = playersReady;
		}
	}
	
	void activateMe()
	{
		if (outerRing)
		{
			outerRing.SetActive(true);
			
			if (outerRing.renderer && outerRing.renderer.material && LoopManager.self)
				outerRing.renderer.material = LoopManager.self.mat_loop_enabled;
		}
		
		if (innerRing && innerRing.renderer && innerRing.renderer.material && LoopManager.self)
		{
			innerRing.renderer.material = LoopManager.self.mat_loop_enabled;
			
			foreach (Transform childTransform in innerRing.transform)
			{
				if (childTransform.renderer && LoopManager.self)
					childTransform.renderer.material = LoopManager.self.mat_loop_enabled;
			}
		}
	}
	
	void deactivateMe()
	{
		if (outerRing)
		{
			outerRing.SetActive(false);
			if (LoopManager.self)
				outerRing.renderer.material = LoopManager.self.mat_loop_disabled;
		}
		
		if (innerRing)
		{	
			if (!isBeacon)
			{
				if (innerRing && innerRing.renderer && innerRing.renderer.material && LoopManager.self != null)
				{
					innerRing.renderer.material = LoopManager.self.mat_loop_disabled;
				
					foreach (Transform childTransform in innerRing.transform)
					{
						if (childTransform.renderer && LoopManager.self)
							childTransform.renderer.material = LoopManager.self.mat_loop_disabled;
					}
				}
			}
			else
			{
				innerRing.transform.localScale *= 0.2f;
			}
			
			if (innerRing.particleSystem)
			{
				innerRing.particleSystem.enableEmission = false;
			}
			
			if (innerRing.particleSystem)
			{
				innerRing.particleSystem.Stop();
			}
			
			if (innerRing.particleEmitter)
			{
				innerRing.particleEmitter.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Saves the current scale before zeroing it so that unHideMe can restore it.
	/// </summary>
	void hideMe()
	{
		initialScale = transform.localScale;
		transform.localScale = Vector3.zero;
	}
	
	void unHideMe()
	{
		transform.localScale = initialScale;
	}
	
	void Update() 
	{
		isCurrent = checkCurrent();
	}
	
	/// <summary>
	/// Called on contact with the plane; beacons do nothing. A current ring pops, dims and hands
	/// over to the next id, and the last ring sets did_get_all_loops.
	/// </summary>
	public void planeContact()
	{
		if (isBeacon)
		{
		}
		else if (isCurrent && Motorcycle_Controller.self != null)
		{
			SoundHandler.playClip(SoundHandler.self.clip_pop, true, 1.0f);
			
			deactivateMe();
			
			if (isLast)
			{
				did_get_all_loops = checkCurrent();
			}
			
			++currentId;
		}
	}
}
