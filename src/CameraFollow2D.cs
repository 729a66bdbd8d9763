/*
 * Places the main camera in LateUpdate, after objects have moved, either easing it to a menu
 * anchor or trailing the plane; setCamPos snaps it to the anchor at once.
 */
using UnityEngine;

// The main camera: eases to the menu view in menu mode, otherwise follows the plane.
public class CameraFollow2D : MonoBehaviour
{
	public static CameraFollow2D self;
	
	public Transform camLookTarget;
	public GameObject camPosTarget;
	public bool menuMode = true;
	
	void Awake()
	{
		self = this;
	}
	
	public static void setCamPos()
	{
		self.transform.position = self.camPosTarget.transform.position;
		self.transform.LookAt(self.camLookTarget);
	}
	
	void LateUpdate()
	{
		if (menuMode)
		{
			// Closes 5*dt of the remaining gap each frame, so at dt 0.02 it covers 10% of the
			// distance per frame.
			transform.position = Vector3.Lerp(transform.position, camPosTarget.transform.position, 5 * Time.deltaTime);
			transform.LookAt(camLookTarget);
		}
		else if (Motorcycle_Controller.self != null)
		{
			Transform plane = Motorcycle_Controller.self.transform;
			Vector3 f = plane.forward;
			// Six units behind along the level heading and three up, so the plane's pitch doesn't
			// move the offset.
			transform.position = plane.position - new Vector3(f.x, 0, f.z).normalized * 6 + Vector3.up * 3;
			transform.LookAt(plane);
		}
	}
}
