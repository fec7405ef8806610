// Stand-in for the Unity engine: the player loop that the host drives (scenes, frames, messages, destroy queue).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The Unity player's part: scenes registered by name and built in code, prefabs, and the frame loop.
	/// One frame: input edges, Start for new behaviours, fixed steps (FixedUpdate, physics), Update,
	/// coroutines, LateUpdate, end-of-frame coroutines, the destroy queue, a pending level load.
	/// </summary>
	public static class Engine
	{
		/// <summary>Where every event line goes (Debug.Log, audio, level loaded, url, quit, errors).</summary>
		public static Action<string> Log = Console.WriteLine;

		public static bool QuitRequested { get; internal set; }

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		internal static string pendingLevel;
		internal static bool inFixed;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> prefabs = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static int building, frame;
		static double fixedClock;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Resources.Load finds the asset under this path (case does not matter, as in Unity).</summary>
		public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }

		/// <summary>A game object that is an asset: not in the scene, gets no messages, survives loads; Instantiate copies it. Children parented to it become part of it.</summary>
		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			MakeAsset(go);
			prefabs.Add(go);
			return go;
		}

		/// <summary>Loads a scene now: destroys every object not kept with DontDestroyOnLoad, runs the builder, then wakes the new objects.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in scene.ToArray())
				if (!go.destroyed && (object)go.transform.parentT == null && !go.kept) DestroyNow(go);
			Action build;
			if (!scenes.TryGetValue(name, out build)) Log("error: scene '" + name + "' is not registered; loading an empty scene");
			Application.loadedLevelName = name;
			Log("level loaded: " + name);
			building++;
			try { if (build != null) build(); }
			finally { building--; }
			foreach (GameObject go in scene.ToArray()) Wake(go);
		}

		/// <summary>One frame of 1/60 s.</summary>
		public static void Frame()
		{
			frame++;
			Screen.Apply();
			Time.now += Time.deltaTime;
			Input.NextFrame();
			foreach (MonoBehaviour mb in Live(false))
				if (!mb.started && mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) { mb.started = true; Call(mb, "Start", null); }
			for (fixedClock += Time.deltaTime; fixedClock >= Time.fixedDeltaTime - 1e-6; fixedClock -= Time.fixedDeltaTime)
			{
				inFixed = true;
				Broadcast("FixedUpdate");
				PhysicsWorld.Step();
				inFixed = false;
			}
			Broadcast("Update");
			RunCoroutines(false);
			Broadcast("LateUpdate");
			RunCoroutines(true);
			for (int i = 0; i < doomed.Count; i++)
				if (doomed[i].Value <= Time.now + 1e-6) { Object o = doomed[i].Key; doomed.RemoveAt(i--); DestroyNow(o); }
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadScene(level); }
		}

		/// <summary>Host key state; Input reads it, with down/up edges worked out at the start of each frame.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (down) Input.held.Add(key); else Input.held.Remove(key);
		}

		/// <summary>The live scene objects.</summary>
		public static IEnumerable<GameObject> Objects { get { return scene.FindAll(go => !go.destroyed); } }

		/// <summary>Destroys everything (kept objects and prefabs too) and clears time, keys and registries, for a fresh test.</summary>
		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray()) if ((object)go.transform.parentT == null) DestroyNow(go);
			foreach (GameObject go in prefabs) DestroyNow(go);
			scene.Clear(); prefabs.Clear(); scenes.Clear(); assets.Clear(); coroutines.Clear(); doomed.Clear();
			pendingLevel = null; QuitRequested = false; inFixed = false; building = 0; frame = 0; fixedClock = 0;
			Time.now = 0; Time.timeScale = 1f;
			Input.Reset();
			Screen.Reset(); Resources.Reset();
			Application.loadedLevelName = null;
		}

		/// <summary>Sends a message to the enabled, awake scripts of an active object (physics uses it for trigger and collision messages).</summary>
		internal static void Send(GameObject go, string message, object arg)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && mb.awoken && mb.enabled && !mb.destroyed) Call(mb, message, arg);
			}
		}

		internal static void MakeAsset(GameObject go)
		{
			go.asset = true;
			scene.Remove(go);
			foreach (Transform child in go.transform.children) MakeAsset(child.gameObject);
		}

		/// <summary>Awake, then OnEnable, for the scripts of a live object that have not had Awake; waits while a
		/// scene builder runs. With enable, the scripts that were awake already get OnEnable too (the object was switched on).</summary>
		internal static void Wake(GameObject go, bool enable = false)
		{
			if (building > 0 || go.asset || go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.destroyed) continue;
				bool fresh = !mb.awoken;
				if (fresh) { mb.awoken = true; Call(mb, "Awake", null); }
				if ((fresh || enable) && mb.enabled) Call(mb, "OnEnable", null);
			}
		}

		internal static void AwakeTree(GameObject go, bool enable = false)
		{
			Wake(go, enable);
			foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject, enable);
		}

		internal static void QueueDestroy(Object o, float delay)
		{
			if (o) doomed.Add(new KeyValuePair<Object, double>(o, Time.now + delay));
		}

		/// <summary>Removes an object now: OnDestroy to its woken scripts, then (for a game object) its children, then it leaves the scene.</summary>
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed || o is Transform) return;
			GameObject go = o as GameObject;
			if ((object)go == null)
			{
				Component c = (Component)o;
				SendOnDestroy(c);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			foreach (Component c in go.components.ToArray()) SendOnDestroy(c);
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			if ((object)go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			scene.Remove(go);
		}

		static void SendOnDestroy(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null && mb.awoken) Call(mb, "OnDestroy", null);
		}

		/// <summary>The scripts on scene objects, in creation order; started ones only if asked.</summary>
		static List<MonoBehaviour> Live(bool startedOnly)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in scene)
				foreach (Component c in go.components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if ((object)mb != null && mb.awoken && (mb.started || !startedOnly)) list.Add(mb);
				}
			return list;
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Live(true))
				if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, message, null);
		}

		/// <summary>Calls a message method found by name (public or not, inherited too); a script error is logged and the loop goes on.</summary>
		internal static void Call(MonoBehaviour mb, string message, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), message);
			if (m == null) return;
			try
			{
				IEnumerator routine = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }) as IEnumerator;
				if (routine != null) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { LogError(e.InnerException); }
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo found;
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) { found = m; break; }
			methods[key] = found;
			return found;
		}

		static void LogError(Exception e)
		{
			string at = e.StackTrace == null ? "" : " " + e.StackTrace.Split('\n')[0].Trim();
			Log("error: " + e.GetType().Name + ": " + e.Message + at);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines) if (c.owner == (object)owner) c.done = true;
		}

		/// <summary>Resumes the coroutines whose wait is over: in the main pass those not stepped this frame, in the end pass those waiting for the end of the frame.</summary>
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.endOfFrame != endOfFrame || !endOfFrame && c.frame == frame) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (Time.now < c.resumeAt - 1e-6 || c.waitFor != null && !c.waitFor.done) continue;
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void Step(Coroutine c)
		{
			bool more;
			c.frame = frame;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogError(e); more = false; }
			if (!more) { c.done = true; return; }
			object wait = c.routine.Current;
			WaitForSeconds seconds = wait as WaitForSeconds;
			c.resumeAt = seconds != null ? Time.now + seconds.seconds : 0;
			c.endOfFrame = wait is WaitForEndOfFrame;
			c.waitFor = wait as Coroutine;
		}
	}
}
