// Stand-in for the Unity engine (UnityEngine): input (keys, mouse, touches, tilt), set by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only a subset of Unity's keys, numbered in order from 0, unlike Unity, whose values follow
	/// character codes (Space is 32, A is 97), so a cast between KeyCode and int gives different
	/// results.
	/// </summary>
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift, LeftShift, LeftControl, RightAlt, LeftAlt
	}

	public enum TouchPhase
	{
		Began, Moved, Stationary, Ended, Canceled
	}

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	// Down/Up edges come from comparing the state seen at the start of this frame with the last one.
	public static class Input
	{
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), now = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
		static bool[] mHeld = new bool[3], mNow = new bool[3], mLast = new bool[3];
		static SortedDictionary<int, Vector2> fingers = new SortedDictionary<int, Vector2>();
		static Touch[] current = new Touch[0];
		static Vector3 lastMouse;
		static Vector2 mouseDelta;

		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }

		public static void SetKey(KeyCode key, bool held)
		{
			if (held)
			{
				keys.Add(key);
			}
			else
			{
				keys.Remove(key);
			}
		}

		public static void SetMouseButton(int button, bool held) => mHeld[button] = held;

		// null lifts the finger.
		public static void SetTouch(int fingerId, Vector2? pos)
		{
			if (pos.HasValue)
			{
				fingers[fingerId] = pos.Value;
			}
			else
			{
				fingers.Remove(fingerId);
			}
		}

		internal static void Reset()
		{
			keys.Clear();
			now.Clear();
			last.Clear();
			mHeld = new bool[3];
			mNow = new bool[3];
			mLast = new bool[3];
			fingers.Clear();
			current = new Touch[0];
			mousePosition = acceleration = lastMouse = Vector3.zero;
			mouseDelta = Vector2.zero;
		}

		internal static void BeginFrame()
		{
			last = now;
			now = new HashSet<KeyCode>(keys);
			mLast = mNow;
			mNow = (bool[])mHeld.Clone();
			mouseDelta = mousePosition - lastMouse;
			lastMouse = mousePosition;
			List<Touch> list = new List<Touch>();
			foreach (Touch t in current)
			{
				if (t.phase != TouchPhase.Ended && !fingers.ContainsKey(t.fingerId))
				{
					list.Add(new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Ended });
				}
			}
			foreach (KeyValuePair<int, Vector2> f in fingers)
			{
				int i = Array.FindIndex(current, t => t.fingerId == f.Key && t.phase != TouchPhase.Ended);
				Vector2 d = i < 0 ? Vector2.zero : f.Value - current[i].position;
				TouchPhase ph = i < 0 ? TouchPhase.Began : d.sqrMagnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary;
				list.Add(new Touch { fingerId = f.Key, position = f.Value, deltaPosition = d, phase = ph });
			}
			list.Sort((a, b) => a.fingerId.CompareTo(b.fingerId));
			current = list.ToArray();
		}

		public static bool GetKey(KeyCode key) => now.Contains(key);
		public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !last.Contains(key);
		public static bool GetKeyUp(KeyCode key) => !now.Contains(key) && last.Contains(key);
		public static bool GetMouseButton(int button) => mNow[button];
		public static bool GetMouseButtonDown(int button) => mNow[button] && !mLast[button];
		public static bool GetMouseButtonUp(int button) => !mNow[button] && mLast[button];
		public static Touch[] touches => (Touch[])current.Clone();

		static KeyCode Button(string name)
		{
			switch (name)
			{
				case "Jump":
					return KeyCode.Space;
				case "Fire2":
					return KeyCode.LeftAlt;
			}
			throw new ArgumentException("Input Button " + name + " is not setup.");
		}

		public static bool GetButton(string buttonName) => GetKey(Button(buttonName));

		static float Keys(KeyCode minus, KeyCode plus) => (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);

		public static float GetAxisRaw(string axisName)
		{
			switch (axisName)
			{
				case "Horizontal":
					return Keys(KeyCode.LeftArrow, KeyCode.RightArrow);
				case "Vertical":
					return Keys(KeyCode.DownArrow, KeyCode.UpArrow);
				case "Mouse X":
					return mouseDelta.x * 0.1f;
				case "Mouse Y":
					return mouseDelta.y * 0.1f;
			}
			throw new ArgumentException("Input Axis " + axisName + " is not setup.");
		}

		/// <summary>
		/// This returns the raw value with no smoothing, unlike Unity, where a keyboard axis eases
		/// toward -1, 0 or 1 over several frames.
		/// </summary>
		public static float GetAxis(string axisName) => GetAxisRaw(axisName);
	}
}
