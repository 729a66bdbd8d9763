/*
 * Hides this object's renderer at start, because isTesting always returns false.
 */
using UnityEngine;

public class HideMesh : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		if(!isTesting && renderer)
			renderer.enabled = false;
	}
	
	public static bool isTesting
	{
		get 
		{
			return false;
		}
	}
}
