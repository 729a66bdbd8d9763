/*
 * Draws a radar on a HUD quad near the top right of the screen. registerTarget adds a world object
 * and a pooled dot at the same index of two parallel lists, targetList and texes. removeTarget and
 * clearTargets remove both entries together, which keeps the indexes aligned. Each frame while the
 * plane is controllable, not finished and not crashed, Update turns the pointer triangle toward
 * the exit or pickup trigger. It also rotates the radar with the plane's heading and places every
 * dot by its ground-plane offset.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshRadar : MonoBehaviour
{

	/// <summary>
	/// Set in both Start and Awake; registerTarget falls back to the component on Persistent's
	/// radar quad while it is null.
	/// </summary>
	public static MeshRadar self;
	public Camera MainCamera;
	public Material mat_yellow;
	public Material mat_green;
	public Material mat_white;
	public Material mat_red;
	public Material mat_grey;
	public static Vector2 staticPosition;
	public GameObject radarTri;
	public GameObject radarOverlay;
	Rect defaultRect = new Rect();

	public static List<GameObject> texes = new List<GameObject>();
	public static List<GameObject> targetList = new List<GameObject>();
	public static int frameCount = 0;
	/// <summary>
	/// boundaryScalar is the rim radius in the quad's local units, and dotScale is the local size
	/// of a dot.
	/// </summary>
	public static float boundaryScalar = 0.4f;
	public static float dotScale = 0.05f;

	void Start()
	{
		self = this;
	}
	void Awake()
	{
		self = this;
	}
	public static void setPos()
	{
		if (self != null)
		{
			if (self.MainCamera != null)
			{
				// Places the radar at 90.45% of screen width and 66.6% of height, 0.666 units in
				// front of the camera.
				self.transform.position = self.MainCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.9045f, Screen.height * 0.666f, 0.666f));
			}
		}
	}
	void Update()
	{
		if (Motorcycle_Controller.self != null)
		{
			if (Motorcycle_Controller.isControllable)
			{
				if (!BodyTrigger.finish)
				{
					if (!Motorcycle_Controller.crash)
					{
						setPos();
						radarOverlay.transform.localEulerAngles = Vector3.forward * transform.localEulerAngles.z * -1;
						// Once every passenger has boarded, the triangle points to the exit; until
						// then it points to the pickup.
						if (LevelScript.passengersBoarded == LevelScript.numPassengers)
						{
							if (LevelScript.exitTrigger != null)
							{
								Vector3 exitDelta = Motorcycle_Controller.self.transform.position - LevelScript.exitTrigger.transform.position;
								// The delta runs from the trigger to the plane, so adding 180
								// turns it toward the trigger; the radar's own roll is subtracted
								// and the plane's yaw, less 90, added.
								float exitAngle = (Mathf.Atan2(exitDelta.z, exitDelta.x) * Mathf.Rad2Deg);
								exitAngle -= transform.localEulerAngles.z;
								exitAngle += 180;
								exitAngle += Motorcycle_Controller.self.transform.eulerAngles.y - 90f;
								radarTri.transform.localEulerAngles = Vector3.forward * exitAngle;
							}
						}
						else
						{
							if (LevelScript.pickupTrigger != null)
							{
								Vector3 pickupDelta = Motorcycle_Controller.self.transform.position - LevelScript.pickupTrigger.transform.position;
								float pickupAngle = (Mathf.Atan2(pickupDelta.z, pickupDelta.x) * Mathf.Rad2Deg);
								pickupAngle -= transform.localEulerAngles.z;
								pickupAngle += 180;
								pickupAngle += Motorcycle_Controller.self.transform.eulerAngles.y - 90f;
								radarTri.transform.localEulerAngles = Vector3.forward * pickupAngle;

							}
						}
					}
				}
			}
		}
		if (Motorcycle_Controller.self != null)
		{
			if (Motorcycle_Controller.isControllable)
			{
				if (!BodyTrigger.finish)
				{
					if (!Motorcycle_Controller.crash)
					{

						setPos();
						transform.localEulerAngles = new Vector3(0, 0, Motorcycle_Controller.self.body.transform.eulerAngles.y);

						//list of local positions
						for (int i = 0; i < targetList.Count; i++)
						{
							if (targetList[i] != null)
							{
								Vector2 planePosition = new Vector2(Motorcycle_Controller.self.body.position.x, Motorcycle_Controller.self.body.position.z);
								Vector2 targetOffset = new Vector2(targetList[i].transform.position.x, targetList[i].transform.position.z) - planePosition;
								targetOffset /= 120;
								// 120 units is the distance accounted for on radar.
								if (targetOffset.magnitude > 1)
								{
									targetOffset = targetOffset.normalized;

									texes[i].transform.localScale = new Vector3(1, 1, 1) * dotScale * 0.8f; //shrink it a bit. We are off the radar...
								}
								else
								{
									texes[i].transform.localScale = new Vector3(1, 1, 1) * dotScale;
								}
								// For example, a target 60 units away gives 0.5; times sin(π/4) ≈
								// 0.707 that is 0.354, and times 0.4 it puts the dot at 0.141. A
								// clamped target lands on 0.4.
								targetOffset *= Mathf.Sin(targetOffset.magnitude * Mathf.PI / 2);//This adds the "stretch"

								//and scales it according to the size of the radar.
								targetOffset *= boundaryScalar;
								texes[i].transform.localPosition = new Vector3(targetOffset.x, targetOffset.y, 0);
							}
						}
					}
				}
			}
		}
		frameCount++;
	}

	public static void tryRegister(string inString)
	{
		GameObject obj = GameObject.Find(inString);
		if (obj != null)
		{
			registerTarget(obj, true);
		}
	}

	public static void registerTarget(GameObject inObj, bool forceGreen = false)
	{
		if (self == null)
		{
			self = Persistent.self.radar_quad.GetComponent<MeshRadar>();
		}
		if (self != null)
		{
			GameObject radarTarget;
			radarTarget = PoolManager.make("radarsphere");
			radarTarget.transform.parent = self.transform;
			targetList.Add(inObj);
			texes.Add(radarTarget);
			radarTarget.transform.localPosition = new Vector3(0, 0, -0.04f);
			radarTarget.transform.localScale = new Vector3(1, 1, 1) * dotScale;
			radarTarget.transform.localEulerAngles = new Vector3(0, 0, 0);
			LoopScript ls = inObj.GetComponent<LoopScript>();
			// Beacons are white and other LoopScript objects grey; forceGreen overrides both, and
			// objects with neither keep the pooled dot's material.
			if (ls != null)
			{
				if (ls.isBeacon)
				{
					radarTarget.renderer.material = self.mat_white;
				}
				else
				{
					radarTarget.renderer.material = self.mat_grey;

				}
			}
			if (forceGreen)
			{
				radarTarget.renderer.material = self.mat_green;
			}
		}
	}

	public static void removeTarget(GameObject inObj)
	{
		// Only the first match is removed, so a target registered twice needs two calls.
		int targetIndex = targetList.IndexOf(inObj);
		if (targetIndex > -1)
		{
			GameObject destroyObj = texes[targetIndex];
			if (destroyObj != null)
			{
				Destroy(destroyObj);
			}
			targetList.RemoveAt(targetIndex);
			texes.RemoveAt(targetIndex);
		}
	}

	public static void clearTargets()
	{
		frameCount = 0;
		if (targetList != null)
		{
			// Walks backwards because each removal shifts later entries down; the lists are then
			// replaced with fresh ones.
			for (int i = targetList.Count - 1; i >= 0; i--)
			{
				removeTarget(targetList[i]);
			}
		}
		targetList = new List<GameObject>();
		texes = new List<GameObject>();
	}
}
