using UnityEngine;

// The arrow quad: sits at the top centre of the screen.
public class ArrowScript : MonoBehaviour
{
	public static ArrowScript self;
	
	public Camera MainCamera;
	
	void Awake()
	{
		self = this;
	}
	
	public static void setPos()
	{
		if (self != null && self.MainCamera != null)
		{
			self.transform.position = self.MainCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.85f, 0.666f));
		}
	}
	
	void Update()
	{
		setPos();
	}
}
