/*
 * Exposes the scene's ring materials through a static instance set in Start.
 */
using UnityEngine;

public class LoopManager : MonoBehaviour 
{
	public static LoopManager self;
	
	public Material mat_loop_enabled;
	public Material mat_loop_disabled;
	
	void Start() 
	{
		self = this;
	}
	
	
	void Update() 
	{
	}
}
