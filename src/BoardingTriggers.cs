using UnityEngine;

// A pickup or exit area of a level.
public class BoardingTriggers : MonoBehaviour
{
	public bool isExit;
	public GameObject[] beacons = new GameObject[0];
	
	void Awake()
	{
		if (isExit)
		{
			LevelScript.exitTrigger = gameObject;
		}
		else
		{
			LevelScript.pickupTrigger = gameObject;
		}
	}
	
	void Start()
	{
		// LevelScript shows the exit once the passengers are aboard.
		if (isExit)
		{
			clearBeacons();
		}
		else
		{
			showBeacons();
		}
	}
	
	public void showBeacons()
	{
		foreach (GameObject beacon in beacons)
		{
			beacon.SetActive(true);
		}
		if (!MeshRadar.targetList.Contains(gameObject))
		{
			MeshRadar.registerTarget(gameObject, true);
		}
	}
	
	public void clearBeacons()
	{
		foreach (GameObject beacon in beacons)
		{
			beacon.SetActive(false);
		}
		MeshRadar.removeTarget(gameObject);
	}
}
