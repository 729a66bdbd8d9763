/*
 * A trigger that, the first time a layer-8 collider enters it, logs an analytics event and can
 * show a passenger hint, with optional gating on the level state.
 */
using UnityEngine;

public class ForceAnalytics : MonoBehaviour {
	
	public string LogString;
	
	bool triggered = false;
	public bool checkNoPassengers = false;
	public bool logLevel = false;
	public bool triggerMessage = false;
	
	void OnTriggerEnter(Collider CollisionObj)
	{
		if(CollisionObj.gameObject.layer == 8 && triggered==false)
		{
			// When checkNoPassengers is set, nothing is shown or logged while the level is still
			// in its starting state.
			if(!checkNoPassengers || LevelScript.state != LevelScript.STATE_STARTING)
			{
				if(triggerMessage)
					BatteryIndicator.persistentHint("Go back for the passengers!");
				
				if(GoogleAnalytics.Instance != null)					
					GoogleAnalytics.Instance.LogEvent("Level Triggers", LogString + (logLevel ? " (Level " + Menu_LevelSelect.currentLevelID + ")" : string.Empty), string.Empty, 0);
			}
			// The flag is set even when the gate suppressed the event, so the first layer-8 entry
			// uses up the trigger either way.
			triggered = true;
		}
	}
}
