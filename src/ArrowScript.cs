using UnityEngine;

// The arrow quad: sits at the top centre of the screen and points toward target.
public class ArrowScript : MonoBehaviour
{
	public static ArrowScript self;
	public static GameObject target;
	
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
		if (target != null && Motorcycle_Controller.self != null)
		{
			// As MeshRadar.Update, without the radar's own roll: 0 is straight ahead.
			Vector3 delta = Motorcycle_Controller.self.transform.position - target.transform.position;
			float angle = Mathf.Atan2(delta.z, delta.x) * Mathf.Rad2Deg + 180 + Motorcycle_Controller.self.transform.eulerAngles.y - 90f;
			transform.localEulerAngles = new Vector3(0, 0, angle);
		}
	}
}
