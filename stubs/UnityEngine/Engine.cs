// Stand-in for the Unity engine (UnityEngine): the player loop, scenes, prefabs, messages, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> comps = new List<Component>();
		internal static List<Object> doomed = new List<Object>();
		internal static int assetDepth, deferDepth;
		static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();
		static bool inFrame, loading;
		static int pendingLevel = -1;

		public static bool QuitRequested { get; set; }

		public static void RegisterScene(int index, Action build) => scenes[index] = build;

		public static void RegisterPrefab(string name, Func<GameObject> build)
		{
			prefabs[name] = build;
			prefabCache.Remove(name);
		}

		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				Kill(g);
			}
			foreach (GameObject g in prefabCache.Values)
			{
				Kill(g);
			}
			objects.Clear();
			comps.Clear();
			doomed.Clear();
			scenes.Clear();
			prefabs.Clear();
			prefabCache.Clear();
			routines.Clear();
			assetDepth = deferDepth = 0;
			inFrame = loading = QuitRequested = false;
			pendingLevel = -1;
			Time.Reset();
			Input.Reset();
			Physics.pairs.Clear();
			Screen.width = 1024;
			Screen.height = 768;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.systemLanguage = SystemLanguage.English;
			Application.loadedLevel = 0;
			PlayerPrefs.Reset();
			// Fixed seed 1, so runs repeat; Unity seeds its generator differently on each run.
			Random.rng = new System.Random(1);
		}

		// One frame in Unity's order.
		public static void Frame()
		{
			Time.Advance();
			inFrame = true;
			try
			{
				Input.BeginFrame();
				RunStarts();
				Broadcast(OnFixedUpdate);
				// Exactly one fixed step per frame; Unity runs as many as the elapsed time needs,
				// possibly none.
				Physics.Step(Time.fixedDeltaTime);
				RunStarts();
				Broadcast(OnUpdate);
				RunCoroutines();
				Broadcast(OnLateUpdate);
				FlushDestroyed();
			}
			finally
			{
				inFrame = false;
			}
			if (pendingLevel >= 0)
			{
				Load(pendingLevel);
			}
		}

		// Application.LoadLevel: at the end of the frame, after a running load, or now.
		internal static void RequestLoad(int index)
		{
			if (inFrame || loading)
			{
				pendingLevel = index;
			}
			else
			{
				Load(index);
			}
		}

		static void Load(int index)
		{
			loading = true;
			try
			{
				while (index >= 0)
				{
					pendingLevel = -1;
					Application.loadedLevel = index;
					foreach (GameObject g in objects.ToArray())
					{
						if (!g.destroyed && g.transform.parent == null && !g.keep)
						{
							Kill(g);
						}
					}
					Purge();
					Action build;
					if (!scenes.TryGetValue(index, out build))
					{
						Debug.LogError("Level " + index + " couldn't be loaded because it is not registered");
						break;
					}
					deferDepth++;
					try
					{
						build();
					}
					finally
					{
						deferDepth--;
					}
					AwakePending();
					index = pendingLevel;
				}
			}
			finally
			{
				loading = false;
			}
		}

		internal static GameObject Prefab(string name)
		{
			GameObject g;
			Func<GameObject> build;
			if (!prefabCache.TryGetValue(name, out g) && prefabs.TryGetValue(name, out build))
			{
				assetDepth++;
				try
				{
					g = prefabCache[name] = build();
				}
				finally
				{
					assetDepth--;
				}
			}
			return g;
		}

		// Messages, found by reflection and cached per type.
		const int OnAwake = 0, OnStart = 1, OnFixedUpdate = 2, OnUpdate = 3, OnLateUpdate = 4;
		internal const int TriggerEnter = 5, TriggerExit = 6;
		static readonly string[] names = { "Awake", "Start", "FixedUpdate", "Update", "LateUpdate", "OnTriggerEnter", "OnTriggerExit" };
		static Dictionary<Type, MethodInfo[]> cache = new Dictionary<Type, MethodInfo[]>();

		static MethodInfo[] Methods(Type type)
		{
			MethodInfo[] ms;
			if (!cache.TryGetValue(type, out ms))
			{
				ms = cache[type] = new MethodInfo[names.Length];
				for (int i = 0; i < names.Length; i++)
				{
					Type[] args = i >= TriggerEnter ? new[] { typeof(Collider) } : Type.EmptyTypes;
					for (Type t = type; ms[i] == null && t != typeof(MonoBehaviour); t = t.BaseType)
					{
						ms[i] = t.GetMethod(names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
					}
				}
			}
			return ms;
		}

		static object Call(MonoBehaviour b, int msg, object arg)
		{
			MethodInfo m = Methods(b.GetType())[msg];
			if (m == null)
			{
				return null;
			}
			try
			{
				return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
			}
			catch (Exception e)
			{
				Report(e);
				return null;
			}
		}

		// Unity prints the exception and the frame goes on.
		static void Report(Exception e)
		{
			Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
			if (e.StackTrace != null)
			{
				// Prints only the first stack frame; Unity logs the whole trace.
				Console.WriteLine(e.StackTrace.Split('\n')[0].TrimEnd());
			}
		}

		internal static bool Active(Component c) => !c.destroyed && !c.go.asset && c.go.activeInHierarchy;
		static bool Live(Component c) => Active(c) && (!(c is Behaviour b) || b.enabled);

		internal static void Awake(Component c)
		{
			c.awoken = true;
			if (c is MonoBehaviour b)
			{
				Call(b, OnAwake, null);
			}
		}

		// Awake for every not yet awoken component of an active object (under root if given), in creation order.
		internal static void AwakePending(Transform root = null)
		{
			foreach (Component c in comps.ToArray())
			{
				if (!c.awoken && Active(c) && (root == null || Under(c.transform, root)))
				{
					Awake(c);
				}
			}
		}

		static bool Under(Transform t, Transform root)
		{
			while (t != null && t != root)
			{
				t = t.par;
			}
			return t != null;
		}

		static void RunStarts()
		{
			foreach (Component c in comps.ToArray())
			{
				if (c is MonoBehaviour b && !b.started && b.awoken && Live(b))
				{
					b.started = true;
					if (Call(b, OnStart, null) is IEnumerator e)
					{
						StartCoroutine(b, e);
					}
				}
			}
		}

		static void Broadcast(int msg)
		{
			foreach (Component c in comps.ToArray())
			{
				if (c is MonoBehaviour b && b.started && Live(b))
				{
					Call(b, msg, null);
				}
			}
		}

		internal static void SendTrigger(GameObject g, int msg, Collider other)
		{
			foreach (Component c in g.comps.ToArray())
			{
				if (c is MonoBehaviour b && Live(b))
				{
					Call(b, msg, other);
				}
			}
		}

		// Destruction: marks the object, its components and children; lists are purged after.
		static void Kill(GameObject g)
		{
			foreach (Transform k in g.transform.kids)
			{
				Kill(k.gameObject);
			}
			g.destroyed = true;
			foreach (Component c in g.comps)
			{
				c.destroyed = true;
			}
		}

		static void Purge()
		{
			objects.RemoveAll(g => g.destroyed);
			comps.RemoveAll(c => c.destroyed);
		}

		static void FlushDestroyed()
		{
			foreach (Object o in doomed.ToArray())
			{
				if (!Object.Alive(o))
				{
					continue;
				}
				if (o is GameObject g)
				{
					g.transform.par?.kids.Remove(g.transform);
					Kill(g);
				}
				else if (o is Component c && !(c is Transform))
				{
					c.destroyed = true;
					c.go.comps.Remove(c);
				}
				else
				{
					o.destroyed = true;
				}
			}
			doomed.Clear();
			Purge();
		}

		// Instantiate: clones the hierarchy, copies fields and remaps references into the clone.
		internal static Object Clone(Object original)
		{
			if (!Object.Alive(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			deferDepth++;
			try
			{
				root = CloneTree(src, null, map);
				foreach (KeyValuePair<object, object> kv in map)
				{
					if (kv.Key is Component c && !(c is Transform))
					{
						for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
						{
							foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							{
								// Every instance field is copied, private and non-serialized ones
								// too; Unity copies only serialized fields and leaves the rest at
								// their defaults.
								f.SetValue(kv.Value, Remap(f.GetValue(c), map));
							}
						}
					}
				}
			}
			finally
			{
				deferDepth--;
			}
			root.name = src.name + "(Clone)";
			root.transform.lp = src.transform.position;
			root.transform.lr = src.transform.rotation;
			if (deferDepth == 0)
			{
				AwakePending(root.transform);
			}
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name);
			g.tag = src.tag;
			g.layer = src.layer;
			g.active = src.active;
			Transform t = g.transform, st = src.transform;
			map[src] = g;
			map[st] = t;
			t.lp = st.lp;
			t.lr = st.lr;
			t.ls = st.ls;
			t.par = parent;
			parent?.kids.Add(t);
			foreach (Component c in src.comps)
			{
				if (!(c is Transform))
				{
					map[c] = g.Attach(c.GetType());
				}
			}
			foreach (Transform k in st.kids)
			{
				CloneTree(k.gameObject, t, map);
			}
			return g;
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			object r;
			if (v is Object && map.TryGetValue(v, out r))
			{
				return r;
			}
			if (v is Array a && a.Rank == 1)
			{
				Array n = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
				{
					for (int i = 0; i < n.Length; i++)
					{
						n.SetValue(Remap(a.GetValue(i), map), i);
					}
				}
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in l)
				{
					n.Add(Remap(x, map));
				}
				return n;
			}
			return v;
		}

		// Coroutines: resumed once per frame after Update; `yield return www` waits until it is done.
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator e;
			public int frame;
			public Coroutine handle = new Coroutine();
		}

		static List<Routine> routines = new List<Routine>();

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator e)
		{
			Routine r = new Routine { owner = b, e = e };
			if (Step(r))
			{
				routines.Add(r);
			}
			return r.handle;
		}

		static bool Step(Routine r)
		{
			try
			{
				if (r.e.MoveNext())
				{
					r.frame = Time.frameCount;
					return true;
				}
			}
			catch (Exception ex)
			{
				Report(ex);
			}
			r.handle.done = true;
			return false;
		}

		static void RunCoroutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.handle.done)
				{
					continue;
				}
				if (!Object.Alive(r.owner) || !r.owner.go.activeInHierarchy)
				{
					r.handle.done = true;
				}
				else if (r.frame < Time.frameCount && !(r.e.Current is WWW w && !w.isDone) && !(r.e.Current is Coroutine c && !c.done))
				{
					Step(r);
				}
			}
			routines.RemoveAll(r => r.handle.done);
		}
	}
}
