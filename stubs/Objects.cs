// Stand-in for the Unity engine: objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Base of everything the engine owns. A destroyed object compares equal to null and is false as a bool.</summary>
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		string objectName;
		internal bool destroyed;

		/// <summary>A component's name is its game object's name, as in Unity.</summary>
		public string name
		{
			get { Component c = this as Component; return c != null ? c.gameObject.name : objectName; }
			set { Component c = this as Component; if (c != null) c.gameObject.name = value; else objectName = value; }
		}

		public int GetInstanceID() { return id; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

		/// <summary>Removes the object at the end of the frame; a component goes alone, a game object takes its children.</summary>
		public static void Destroy(Object obj) { Engine.QueueDestroy(obj, 0f); }

		public static void Destroy(Object obj, float t) { Engine.QueueDestroy(obj, t); }

		/// <summary>Keeps the object (its root's whole tree) through level loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			Component c = target as Component;
			GameObject go = c != null ? c.gameObject : target as GameObject;
			if ((object)go != null) go.kept = true;
		}

		/// <summary>
		/// Copies a game object tree with all its components. References inside the copies (fields, arrays,
		/// lists, serializable classes) that point into the source tree are pointed at the copy; arrays, lists,
		/// dictionaries and serializable classes are copied, other references kept.
		/// </summary>
		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject src = comp != null ? comp.gameObject : original as GameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Object> copies = new List<Object>();
			if ((object)src == null) { Copy(original, map, copies); return copies[0]; }
			Collect(src, map, copies);
			foreach (Object o in copies) FixFields(o, map);
			GameObject root = (GameObject)map[src];
			root.name = src.name + "(Clone)";
			root.transform.parentT = null;
			root.transform.localPosition = place ? position : src.transform.position;
			root.transform.localRotation = place ? rotation : src.transform.rotation;
			foreach (Object o in copies)
			{
				GameObject go = o as GameObject;
				MonoBehaviour mb = o as MonoBehaviour;
				if ((object)go != null) { go.asset = false; go.kept = false; Engine.scene.Add(go); }
				if ((object)mb != null) { mb.awoken = false; mb.started = false; }
				if (o is Component) ((Component)o).OnCloned();
			}
			Engine.AwakeTree(root);
			return comp != null ? (Object)map[comp] : root;
		}

		static void Copy(Object o, Dictionary<object, object> map, List<Object> copies)
		{
			Object c = (Object)o.MemberwiseClone();
			c.id = ++lastId;
			map[o] = c;
			copies.Add(c);
		}

		static void Collect(GameObject go, Dictionary<object, object> map, List<Object> copies)
		{
			Copy(go, map, copies);
			foreach (Component c in go.components) Copy(c, map, copies);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, map, copies);
		}

		static void FixFields(object target, Dictionary<object, object> map)
		{
			for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.FieldType.IsValueType) f.SetValue(target, CopyValue(f.GetValue(target), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			object done;
			if (v == null || v is string || v is Delegate) return v;
			if (map.TryGetValue(v, out done)) return done;
			if (v is Object || v.GetType().IsValueType) return v;
			Type t = v.GetType();
			Type g = t.IsGenericType ? t.GetGenericTypeDefinition() : null;
			object copy;
			if (v is Array) copy = ((Array)v).Clone();
			else if (g == typeof(List<>) || g == typeof(Dictionary<,>) || g == typeof(HashSet<>)) copy = Activator.CreateInstance(t, v);
			else if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !t.FullName.StartsWith("System.")) copy = CloneMethod.Invoke(v, null);
			else return v;
			map[v] = copy;
			IList list = copy as IList;
			if (list != null) { for (int i = 0; i < list.Count; i++) list[i] = CopyValue(list[i], map); }
			else if (g == null) FixFields(copy, map);
			return copy;
		}

		static readonly MethodInfo CloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
	}

	/// <summary>An object in the scene: a Transform plus components, an active switch, a layer and a tag.</summary>
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, asset, kept;
		Transform t;

		public int layer { get; set; }
		public string tag { get; set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			tag = "Untagged";
			t = new Transform();
			t.go = this;
			components.Add(t);
			Engine.scene.Add(this);
		}

		public Transform transform { get { return t; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && ((object)t.parentT == null || t.parentT.gameObject.activeInHierarchy); } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public bool CompareTag(string tag) { return this.tag == tag; }

		/// <summary>Turning an object on wakes the behaviours below it that have not had Awake yet, and enables them.</summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			active = value;
			if (value) Engine.AwakeTree(this, !was);
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) { T x = c as T; if (x != null) return x; }
			return null;
		}

		public T[] GetComponents<T>() where T : class
		{
			List<T> found = new List<T>();
			foreach (Component c in components) { T x = c as T; if (x != null) found.Add(x); }
			return found.ToArray();
		}

		/// <summary>Depth first through this object and its children; only active objects count.</summary>
		public T GetComponentInChildren<T>() where T : class
		{
			T x = activeInHierarchy ? GetComponent<T>() : null;
			for (int i = 0; x == null && i < t.children.Count; i++) x = t.children[i].gameObject.GetComponentInChildren<T>();
			return x;
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			Gather(found);
			return found.ToArray();
		}

		void Gather<T>(List<T> found) where T : class
		{
			if (activeInHierarchy) found.AddRange(GetComponents<T>());
			foreach (Transform child in t.children) child.gameObject.Gather(found);
		}

		/// <summary>Adds a component (first the ones its RequireComponent attributes name); it wakes at once on a live object.</summary>
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (Array.Find(components.ToArray(), c => r.type.IsInstanceOfType(c)) == null) AddComponent(r.type);
			Component added = (Component)Activator.CreateInstance(type, true);
			added.go = this;
			components.Add(added);
			Engine.Wake(this);
			return added;
		}

		/// <summary>The first active scene object with that name, or null.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.scene)
				if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}

	/// <summary>Something attached to a game object.</summary>
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }

		public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return go.GetComponent<Rigidbody>(); } }
		public Camera camera { get { return go.GetComponent<Camera>(); } }
		public Animation animation { get { return go.GetComponent<Animation>(); } }

		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return go.GetComponentsInChildren<T>(); }
		public bool CompareTag(string tag) { return go.CompareTag(tag); }

		/// <summary>Called on a copy made by Instantiate, after its fields were copied, so it can copy mutable state it must not share.</summary>
		protected internal virtual void OnCloned() { }
	}

	/// <summary>A component that can be switched off.</summary>
	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled { get { return on; } set { on = value; } }
	}

	/// <summary>Base of the game's scripts. Messages (Awake, Start, Update, ...) are found by name.</summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		/// <summary>Starts the coroutine method of that name (public or not), passing value if it takes a parameter.</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Engine.Log("error: coroutine '" + methodName + "' couldn't be started"); return null; }
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
		}

		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
	}

	/// <summary>A data asset.</summary>
	public class ScriptableObject : Object { }

	/// <summary>Names a component that AddComponent adds first.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;

		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	/// <summary>Position, rotation and scale relative to a parent; enumerating it walks the direct children.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		Vector3 pos, scale = Vector3.one;
		Quaternion rot = Quaternion.identity;

		internal Transform() { }

		public Vector3 localPosition { get { return pos; } set { pos = value; } }
		public Quaternion localRotation { get { return rot; } set { rot = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }

		public Vector3 position
		{
			get { return (object)parentT == null ? pos : parentT.ToWorld(pos); }
			set { pos = (object)parentT == null ? value : parentT.ToLocal(value); }
		}

		public Quaternion rotation
		{
			get { return (object)parentT == null ? rot : parentT.rotation * rot; }
			set { rot = (object)parentT == null ? value : Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>Setting the parent keeps the world position, rotation and scale, as Unity's parent setter does.</summary>
		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position, s = WorldScale();
				Quaternion r = rotation;
				if ((object)parentT != null) parentT.children.Remove(this);
				parentT = (object)value == null || value.destroyed ? null : value;
				if ((object)parentT != null) parentT.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = (object)parentT == null ? Vector3.one : parentT.WorldScale();
				scale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
				if ((object)parentT != null && parentT.go.asset) Engine.MakeAsset(go);
				Engine.AwakeTree(go);
			}
		}


		public Transform GetChild(int index) { return children[index]; }

		public int childCount { get { return children.Count; } }

		/// <summary>The direct child with that name ("a/b" goes down a path), or null.</summary>
		public Transform FindChild(string name)
		{
			Transform at = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in at.children) if (c.go.name == part) { next = c; break; }
				if ((object)next == null) return null;
				at = next;
			}
			return at;
		}

		/// <summary>Walks the children by index as they stand, as Unity does: a child reparented during the
		/// walk moves the next one into its place, and the walk skips that one.</summary>
		public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }

		Vector3 ToWorld(Vector3 p)
		{
			Vector3 q = rot * new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z) + pos;
			return (object)parentT == null ? q : parentT.ToWorld(q);
		}

		Vector3 ToLocal(Vector3 p)
		{
			if ((object)parentT != null) p = parentT.ToLocal(p);
			Vector3 q = Inverse(rot) * (p - pos);
			return new Vector3(q.x / scale.x, q.y / scale.y, q.z / scale.z);
		}

		Vector3 WorldScale()
		{
			Vector3 s = (object)parentT == null ? Vector3.one : parentT.WorldScale();
			return new Vector3(s.x * scale.x, s.y * scale.y, s.z * scale.z);
		}

		static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
	}
}
