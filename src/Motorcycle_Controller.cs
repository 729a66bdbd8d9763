using UnityEngine;

// The seaplane (the class keeps the name the rest of the game uses).
public class Motorcycle_Controller : MonoBehaviour
{
	public static Motorcycle_Controller self;
	
	public static bool crash = false;
	public static bool isControllable = false;
	public static float altitude = 0;
	public static float forwardSpeed = 0;
	public static float bikePos = 0;
	
	// Seconds allowed per level, level n at n-1.
	public static float[] timeArray = new float[] {60,60,60,70,70,70,80,80,80,90,90,90,100,100,100,110,110,110,120,120};
	public static float timeAllowed = 60;
	public static float timeLeft = 0;
	
	private static bool paused = false;
	private static Vector3 pausedVelocity;
	
	public Rigidbody body;
	public GameObject jetiTarget;
	public float enginePercent;
	public bool onWater;
	
	void Start()
	{
		self = this;
		crash = false;
		isControllable = true;
		bikePos = 0;
		paused = false;
		// FixedUpdate applies its own horizontal drag.
		body.drag = 0;
		Menu_LevelSelect.RegisterBikeDidLoad();
	}
	
	public static void pause()
	{
		pausedVelocity = self.body.velocity;
		self.body.velocity = Vector3.zero;
		paused = true;
	}
	
	public static void unpause()
	{
		self.body.velocity = pausedVelocity;
		paused = false;
	}
	
	void FixedUpdate()
	{
		if (paused || crash)
		{
			return;
		}
		if (BodyTrigger.finish || !Menu_LevelSelect.playing)
		{
			// Out of play the plane rests.
			body.velocity = Vector3.zero;
			return;
		}
		float dt = Time.fixedDeltaTime;
		timeLeft -= dt;
		
		// LevelScript steers the plane while it docks.
		int s = LevelScript.state;
		bool docking = s == LevelScript.STATE_PINCHING || s == LevelScript.STATE_BOARDING ||
			s == LevelScript.STATE_PINCHING2 || s == LevelScript.STATE_ALIGHTING;
		
		Vector3 f = transform.forward;
		Vector3 fwd = new Vector3(f.x, 0, f.z).normalized;
		Vector3 v = body.velocity;
		Vector3 vh = new Vector3(v.x, 0, v.z);
		float along = Vector3.Dot(vh, fwd);
		
		if (!docking)
		{
			if (ControlHandler.throttleDown)
			{
				body.AddForce(fwd * 7 * ControlHandler.throttleAmount);
			}
			// Brake is reverse thrust.
			if (ControlHandler.brakeDown)
			{
				body.AddForce(-fwd * 7 * ControlHandler.throttleAmount);
			}
			Vector3 w = body.angularVelocity;
			if (ControlHandler.leftDown)
			{
				body.angularVelocity = new Vector3(w.x, -1.2f * ControlHandler.horzAmount, w.z);
			}
			if (ControlHandler.rightDown)
			{
				body.angularVelocity = new Vector3(w.x, 1.2f * ControlHandler.horzAmount, w.z);
			}
			// Keel: keep the speed along the heading, damp the sideways slip.
			vh = fwd * along + (vh - fwd * along) * Mathf.Max(0, 1 - 5 * dt);
		}
		// Water and air drag; with full thrust of 7 the top speed is 7.
		body.AddForce(-vh);
		
		enginePercent = Mathf.Clamp01(along / 7);
		
		float vy = v.y;
		Vector3 p = body.position;
		if (!onWater)
		{
			// Without stick input the plane levels off, and sinks once under half speed.
			vy = Mathf.MoveTowards(vy, -Mathf.Max(0, 0.5f - enginePercent) * 4, 2 * dt);
		}
		if (ControlHandler.downDown && enginePercent > 0.5f)
		{
			vy = Mathf.Min(vy + 6 * ControlHandler.vertAmount * dt, 2);
		}
		if (ControlHandler.upDown && !onWater)
		{
			vy -= 6 * ControlHandler.vertAmount * dt;
		}
		if (p.y >= 12 && vy > 0)
		{
			vy = 0;
		}
		if (p.y <= 0 && vy < 0)
		{
			if (vy < -2.5f)
			{
				crash = true;
				Persistent.crash_reason = Persistent.CRASH_REASON_ROUGH_LANDING;
				body.velocity = Vector3.zero;
				Menu_LevelSelect.LevelCrash();
				return;
			}
			vy = 0;
		}
		onWater = p.y <= 0.001f;
		if (onWater)
		{
			body.position = new Vector3(p.x, 0, p.z);
			vy = Mathf.Max(vy, 0);
		}
		
		altitude = onWater ? 0 : p.y;
		forwardSpeed = along;
		bikePos += Mathf.Abs(along) * dt;
		
		body.velocity = new Vector3(vh.x, vy, vh.z);
	}
}
