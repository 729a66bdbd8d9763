// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName = "";

		public virtual string name
		{
			get { return objName; }
			set { objName = value; }
		}

		internal static bool Alive(Object o) => (object)o != null && !o.destroyed;

		// A destroyed object equals null and is false, as in Unity.
		public static implicit operator bool(Object o) => Alive(o);

		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null || (object)b == null)
			{
				return !Alive(a) && !Alive(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj)
		{
			if (Alive(obj))
			{
				Engine.doomed.Add(obj);
			}
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
			if (g != null)
			{
				g.keep = true;
			}
		}

		public static Object Instantiate(Object original) => Engine.Clone(original);

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject g in Engine.objects)
			{
				if (g.destroyed || !g.activeInHierarchy)
				{
					continue;
				}
				if (g is T t)
				{
					found.Add(t);
				}
				foreach (Component c in g.comps)
				{
					if (c is T ct)
					{
						found.Add(ct);
					}
				}
			}
			return found.ToArray();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool asset, keep, active = true;
		public string tag = "Untagged";
		public int layer;

		public Transform transform { get; private set; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			asset = Engine.assetDepth > 0;
			if (!asset)
			{
				Engine.objects.Add(this);
			}
			transform = (Transform)Attach(typeof(Transform));
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy && !asset && Engine.deferDepth == 0)
			{
				Engine.AwakePending(transform);
			}
		}

		internal Component Attach(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			comps.Add(c);
			if (!asset)
			{
				Engine.comps.Add(c);
			}
			return c;
		}

		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
			{
				// Only one required type is read, because this stub's attribute holds a single
				// type, while Unity's attribute can name up to three.
				foreach (Type need in new[] { r.m_Type0 })
				{
					if (need != null && GetComponent(need) == null)
					{
						AddComponent(need);
					}
				}
			}
			Component c = Attach(t);
			if (!asset && Engine.deferDepth == 0 && activeInHierarchy)
			{
				Engine.Awake(c);
			}
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type t)
		{
			foreach (Component c in comps)
			{
				if (t.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in comps)
			{
				if (c is T t)
				{
					return t;
				}
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in comps)
			{
				if (c is T t)
				{
					found.Add(t);
				}
			}
			return found.ToArray();
		}

		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Animation animation => GetComponent<Animation>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();

		// Active scene objects only.
		public static GameObject Find(string name)
		{
			// The name is compared whole, so a name with '/' matches only an object literally
			// named that, unlike Unity, which reads '/' as a path through the hierarchy.
			foreach (GameObject g in Engine.objects)
			{
				if (!g.destroyed && g.name == name && g.activeInHierarchy)
				{
					return g;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject => go;
		public Transform transform => go.transform;

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public Component GetComponent(Type t) => go.GetComponent(t);
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public Renderer renderer => go.renderer;
		public Rigidbody rigidbody => go.rigidbody;
		public Collider collider => go.collider;
		public Animation animation => go.animation;
		public ParticleEmitter particleEmitter => go.particleEmitter;
		public ParticleSystem particleSystem => go.particleSystem;
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so changing it runs no callbacks, unlike Unity's enabled property,
		/// which calls OnEnable or OnDisable on the script.
		/// </summary>
		public bool enabled = true;
	}

	public sealed class Coroutine
	{
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

		public Coroutine StartCoroutine(string methodName)
		{
			for (Type t = GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null)
				{
					return StartCoroutine((IEnumerator)m.Invoke(this, null));
				}
			}
			throw new ArgumentException("Coroutine '" + methodName + "' couldn't be started");
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}

	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	public sealed class HideInInspector : Attribute
	{
	}

	public sealed class SerializeField : Attribute
	{
	}
}
