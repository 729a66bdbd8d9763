/*
 * The plane's trigger callbacks are handled here. Entering a ring's collider calls its
 * planeContact. Entering or leaving the registered pickup or exit dock sets LevelScript's
 * inPickupArea or inExitArea to match. finish is reset to false at Start.
 */
using UnityEngine;

public class BodyTrigger : MonoBehaviour
{
	public static bool finish = false;
	
	void Start()
	{
		finish = false;
	}
	
	void OnTriggerEnter(Collider other)
	{
		LoopScript ring = other.GetComponent<LoopScript>();
		if (ring != null)
		{
			ring.planeContact();
		}
		setArea(other, true);
	}
	
	void OnTriggerExit(Collider other)
	{
		setArea(other, false);
	}
	
	void setArea(Collider other, bool inside)
	{
		BoardingTriggers area = other.GetComponent<BoardingTriggers>();
		if (area == null)
		{
			return;
		}
		if (area.gameObject == LevelScript.pickupTrigger)
		{
			LevelScript.inPickupArea = inside;
		}
		if (area.gameObject == LevelScript.exitTrigger)
		{
			LevelScript.inExitArea = inside;
		}
	}
}
