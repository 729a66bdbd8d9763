/*
 * Registers itself with LevelScript on Start and switches between its walk and idle animations on
 * request.
 */
using UnityEngine;

public class Passenger : MonoBehaviour
{
	public bool boarded;
	public float walkScale = 1;
	
	void Start()
	{
		LevelScript.registerPassenger(this);
	}
	
	public void walk()
	{
		animation.Play("walk");
	}
	
	public void idle()
	{
		animation.Play("idle");
	}
}
