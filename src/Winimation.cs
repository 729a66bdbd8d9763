using UnityEngine;

// Win screen: shows the wings that were earned, half a second after it opens.
public class Winimation : MonoBehaviour
{
	public static bool leftWing = false;
	public static bool rightWing = false;
	public static bool shouldReset = false;
	
	public GameObject leftWingObject;
	public GameObject rightWingObject;
	
	private float timer = 0;
	
	void Update()
	{
		if (shouldReset)
		{
			shouldReset = false;
			leftWingObject.SetActive(false);
			rightWingObject.SetActive(false);
			timer = 0.5f;
		}
		if (timer > 0)
		{
			timer -= Time.deltaTime;
			if (timer <= 0)
			{
				leftWingObject.SetActive(leftWing);
				rightWingObject.SetActive(rightWing);
			}
		}
	}
}
