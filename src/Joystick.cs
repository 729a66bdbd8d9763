using UnityEngine;

// The on-screen stick: staticPosition is -1..1 per axis while a finger or the mouse holds it.
public class Joystick : MonoBehaviour
{
	public static Vector2 staticPosition;
	public static Joystick self;
	
	const int MOUSE = -2;
	private static int finger = -1;
	private static bool overridden = false;
	
	void Awake()
	{
		self = this;
	}
	
	void Update()
	{
		if (overridden)
		{
			return;
		}
		GUITexture tex = GetComponent<GUITexture>();
		Vector3 pos;
		staticPosition = Vector2.zero;
		if (track(tex, ref finger, out pos))
		{
			Rect r = tex.GetScreenRect();
			staticPosition = new Vector2(
				Mathf.Clamp((pos.x - r.x - r.width / 2) / (r.width / 2), -1, 1),
				Mathf.Clamp((pos.y - r.y - r.height / 2) / (r.height / 2), -1, 1));
		}
	}
	
	// Follows the touch (or the mouse) that began on tex until it lifts; false when none holds it.
	public static bool track(GUITexture tex, ref int finger, out Vector3 pos)
	{
		foreach (Touch t in Input.touches)
		{
			if (finger == -1 && t.phase == TouchPhase.Began && tex.HitTest(t.position))
			{
				finger = t.fingerId;
			}
			if (t.fingerId == finger && t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
			{
				pos = t.position;
				return true;
			}
		}
		if (finger == -1 && Input.GetMouseButtonDown(0) && tex.HitTest(Input.mousePosition))
		{
			finger = MOUSE;
		}
		if (finger == MOUSE && Input.GetMouseButton(0))
		{
			pos = Input.mousePosition;
			return true;
		}
		finger = -1;
		pos = Vector3.zero;
		return false;
	}
	
	// Debug tilt shows the tilt on the stick.
	public void setPos(float x, float y)
	{
		staticPosition = new Vector2(x, y);
		overridden = true;
	}
	
	public void clearOverride()
	{
		overridden = false;
	}
	
	public static void restartJoysticks()
	{
		staticPosition = Vector2.zero;
		finger = -1;
	}
}
