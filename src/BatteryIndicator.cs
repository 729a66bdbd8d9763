/*
 * One instance is published through the static self, and every static call relies on Awake having
 * set it. A hint is shown either for three seconds or until hideAll. While shown, the controls
 * flagged for it blink. Flags are indexed in the order controls returns: throttle, stick, gear,
 * radar, tilt, brake. Update also toggles the forward/reverse gear when its switch is clicked.
 */
using UnityEngine;

// The hint line, the blinking of the control it refers to, and the forward/reverse gear switch.
public class BatteryIndicator : MonoBehaviour
{
	public static BatteryIndicator self;
	public static bool isFlashing = false;
	public static bool goingForward = true;
	
	public GUIText hintText;
	public GameObject throttle;
	public GameObject stick;
	public GameObject gear;
	public GameObject radar;
	public GameObject tilt;
	public GameObject brake;
	public GameObject gearSwitch;
	public Texture forwardTexture;
	public Texture reverseTexture;
	public bool isShowingPassengerWarning;
	
	// Seconds left of a timed hint; 0 while none or shown until hideAll.
	private float timer = 0;
	/// <summary>
	/// One flag per entry of controls(), in the same order.
	/// </summary>
	private bool[] flags = new bool[6];
	
	void Awake()
	{
		self = this;
	}
	
	GameObject[] controls()
	{
		return new GameObject[] {throttle, stick, gear, radar, tilt, brake};
	}
	
	void setAlpha(GameObject control, float alpha)
	{
		// A control that is unset or has no GUITexture is skipped.
		GUITexture tex = control != null ? control.GetComponent<GUITexture>() : null;
		if (tex != null)
		{
			Color c = tex.color;
			tex.color = new Color(c.r, c.g, c.b, alpha);
		}
	}
	
	public static void flash(string text, bool throttle, bool stick, bool gear, bool radar, bool tilt, bool brake)
	{
		show(text, 3, new bool[] {throttle, stick, gear, radar, tilt, brake});
	}
	
	public static void flashIndefinite(string text, bool throttle, bool stick, bool gear, bool radar, bool tilt, bool brake)
	{
		show(text, 0, new bool[] {throttle, stick, gear, radar, tilt, brake});
	}
	
	static void show(string text, float seconds, bool[] flags)
	{
		// hideAll runs first, so controls blinking for the previous hint return to alpha 0.5
		// before the new flags replace theirs.
		hideAll();
		self.hintText.text = text;
		self.timer = seconds;
		self.flags = flags;
		isFlashing = true;
	}
	
	public static void persistentHint(string text)
	{
		flashIndefinite(text, false, false, false, false, false, false);
		// This is set after flashIndefinite because show's hideAll clears it.
		self.isShowingPassengerWarning = true;
	}
	
	public static void hideAll()
	{
		GameObject[] c = self.controls();
		for (int i = 0; i < c.Length; i++)
		{
			if (self.flags[i])
			{
				// Hidden hints leave their controls at alpha 0.5, the same as a blink's bright
				// phase.
				self.setAlpha(c[i], 0.5f);
			}
		}
		self.flags = new bool[6];
		self.timer = 0;
		self.hintText.text = string.Empty;
		self.isShowingPassengerWarning = false;
		isFlashing = false;
	}
	
	void Update()
	{
		// A timer of 0 marks an indefinite hint, which is never counted down.
		if (timer > 0)
		{
			timer -= Time.deltaTime;
			if (timer <= 0)
			{
				hideAll();
			}
		}
		
		// Integer division of the frame count gives 0.5 for frames 0 to 9 and 0.2 for frames 10 to
		// 19, repeating every 20 frames.
		float alpha = (Time.frameCount / 10) % 2 == 0 ? 0.5f : 0.2f;
		GameObject[] c = controls();
		for (int i = 0; i < c.Length; i++)
		{
			if (flags[i])
			{
				setAlpha(c[i], alpha);
			}
		}
		
		// The click is checked only while the switch is active. Each click flips the direction and
		// swaps the texture.
		if (gearSwitch.activeSelf && gearSwitch.GetComponent<MooClickGT>().clicked())
		{
			goingForward = !goingForward;
			force_update();
		}
	}
	
	public static void force_update()
	{
		self.gearSwitch.GetComponent<GUITexture>().texture = goingForward ? self.forwardTexture : self.reverseTexture;
	}
	
	public static void flashArrow(GameObject target)
	{
		// Only the null test on the target matters here. It shows or hides the arrow quad.
		Persistent.self.arrow_quad.SetActive(target != null);
	}
}
