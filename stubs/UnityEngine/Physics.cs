// Stand-in for the Unity engine (UnityEngine): rigidbodies, box colliders, triggers and raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float drag, angularDrag = 0.05f, mass = 1;
		public bool freezeRotation;
		Vector3 force;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 f) => force += f;

		/// <summary>
		/// No gravity is applied and bodies never push apart on contact, unlike Unity, where a
		/// Rigidbody falls under gravity by default and collides with other colliders; only trigger
		/// overlaps are detected.
		/// </summary>
		internal void Integrate(float dt)
		{
			Vector3 f = force;
			force = Vector3.zero;
			velocity += f / mass * dt;
			velocity *= 1f / (1f + drag * dt);
			transform.position += velocity * dt;
			angularVelocity *= 1f / (1f + angularDrag * dt);
			if (!freezeRotation)
			{
				transform.rotation = Quaternion.Euler(angularVelocity * (Mathf.Rad2Deg * dt)) * transform.rotation;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds => transform.WorldBox(center, size);
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;

		public Transform transform => collider == null ? null : collider.transform;
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();

		static bool On(Collider c) => c.enabled && Engine.Active(c);

		// Integration, then trigger enter/exit by world box overlap.
		internal static void Step(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<(Collider, Bounds)> triggers = new List<(Collider, Bounds)>();
			foreach (Component c in Engine.comps.ToArray())
			{
				if (c is Rigidbody rb && Engine.Active(rb))
				{
					rb.Integrate(dt);
					bodies.Add(rb);
				}
				else if (c is Collider col && col.isTrigger && On(col))
				{
					triggers.Add((col, col.bounds));
				}
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Rigidbody rb in bodies)
			{
				foreach (Collider own in rb.GetComponents<Collider>())
				{
					if (!On(own))
					{
						continue;
					}
					Bounds ob = own.bounds;
					foreach ((Collider tr, Bounds tb) in triggers)
					{
						if (tr.gameObject != rb.gameObject && ob.Intersects(tb))
						{
							now.Add((own, tr));
						}
					}
				}
			}
			HashSet<(Collider, Collider)> old = pairs;
			pairs = now;
			foreach ((Collider a, Collider b) in old)
			{
				if (!now.Contains((a, b)))
				{
					Engine.SendTrigger(a.gameObject, Engine.TriggerExit, b);
					Engine.SendTrigger(b.gameObject, Engine.TriggerExit, a);
				}
			}
			foreach ((Collider a, Collider b) in now)
			{
				if (!old.Contains((a, b)))
				{
					Engine.SendTrigger(a.gameObject, Engine.TriggerEnter, b);
					Engine.SendTrigger(b.gameObject, Engine.TriggerEnter, a);
				}
			}
		}

		// Nearest enabled box (triggers too) on an active object; slab test in the box's local space.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (Component c in Engine.comps)
			{
				if (!(c is BoxCollider box) || !On(box))
				{
					continue;
				}
				Transform t = box.transform;
				Vector3 s = t.lossyScale;
				if (s.x == 0 || s.y == 0 || s.z == 0)
				{
					continue;
				}
				Vector3 o = t.InverseTransformPoint(ray.origin) - box.center;
				Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - box.center - o;
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				for (int i = 0; i < 3 && tmin <= tmax; i++)
				{
					float h = box.size[i] * 0.5f;
					if (Math.Abs(d[i]) < 1e-9f)
					{
						if (Math.Abs(o[i]) > h)
						{
							tmax = float.NegativeInfinity;
						}
						continue;
					}
					float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
					tmin = Math.Max(tmin, Math.Min(t1, t2));
					tmax = Math.Min(tmax, Math.Max(t1, t2));
				}
				if (tmin <= tmax && tmin >= 0 && tmin <= best)
				{
					best = tmin;
					hitInfo.collider = box;
					hitInfo.distance = tmin;
					hitInfo.point = ray.GetPoint(tmin);
				}
			}
			return hitInfo.collider != null;
		}
	}
}
