using UnityEngine;

// The throttle lever: otherStaticPosition.y is -1..1 and stays where it is let go.
public class Lever : MonoBehaviour
{
	public static Vector2 otherStaticPosition = new Vector2(0, -1);
	
	private static int finger = -1;
	
	void Update()
	{
		GUITexture tex = GetComponent<GUITexture>();
		Vector3 pos;
		if (Joystick.track(tex, ref finger, out pos))
		{
			Rect r = tex.GetScreenRect();
			otherStaticPosition = new Vector2(0, Mathf.Clamp((pos.y - r.y - r.height / 2) / (r.height / 2), -1, 1));
		}
	}
	
	public static void restartJoysticks()
	{
		otherStaticPosition = new Vector2(0, -1);
	}
}
