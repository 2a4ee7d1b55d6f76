// Stand-in for the Unity engine (not rebuilt): objects, components and behaviours, as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal string name_ = "";
		internal bool destroyed;
		public virtual string name { get { return name_; } set { name_ = value; } }

		public static bool operator ==(Object a, Object b) { return (object)a == null || a.destroyed ? (object)b == null || b.destroyed : (object)a == (object)b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>
		/// Destroys at once without OnDestroy; Unity destroys after the frame's updates and calls
		/// OnDestroy.
		/// </summary>
		public static void Destroy(Object o) {
			if (o is GameObject) ((GameObject)o).destroy();
			else if (o is Component) { Component c = (Component)o; c.gameObject.components.Remove(c); c.destroyed = true; }
			else if (o != null) o.destroyed = true;
		}
		public static void DontDestroyOnLoad(Object o) {
			GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
			if (go != null) go.keep = true;
		}
		public static Object FindObjectOfType(Type t) {
			foreach (GameObject go in Engine.activeObjects())
				foreach (Component c in go.components)
					if (t.IsInstanceOfType(c)) return c;
			return null;
		}
		// Clones the object, its components with their field values and its children; references
		// into the cloned hierarchy are pointed at the clones.
		public static Object Instantiate(Object original) {
			GameObject src = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = src.cloneInto(map, null);
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> p in map) {
				if (!(p.Key is Component) || p.Key is Transform) continue;
				for (Type t = p.Key.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(p.Key);
						if (v is Object && map.ContainsKey((Object)v)) v = map[(Object)v];
						else if (v is Array) v = ((Array)v).Clone();
						else if (v != null && !(v is Object) && !(v is string) && !f.FieldType.IsValueType) continue;
						f.SetValue(p.Value, v);
					}
			}
			// Awake goes to every cloned behaviour, even on inactive objects; Unity holds Awake
			// until the object becomes active.
			foreach (Object o in map.Values) if (o is MonoBehaviour) Engine.send((MonoBehaviour)o, "Awake", null);
			return original is Component ? copy.GetComponent(original.GetType()) : copy;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool activeSelf_ = true, keep;
		internal List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return activeSelf_; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool activeInHierarchy { get { return !destroyed && activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Sends no OnEnable or OnDisable, as Unity would.
		/// </summary>
		public void SetActive(bool value) { activeSelf_ = value; }
		public bool CompareTag(string t) { return tag == t; }

		public Component AddComponent(Type t) {
			Component c = (Component)Activator.CreateInstance(t);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) Engine.send((MonoBehaviour)c, "Awake", null);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type t) { foreach (Component c in components) if (t.IsInstanceOfType(c)) return c; return null; }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { List<T> l = new List<T>(); foreach (Component c in components) if (c is T) l.Add((T)(object)c); return l.ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			List<T> l = new List<T>();
			if (includeInactive || activeInHierarchy) {
				l.AddRange(GetComponents<T>());
				foreach (Transform child in transform) l.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
			}
			return l.ToArray();
		}
		/// <summary>
		/// A message that no behaviour has is dropped silently; Unity's default options log an
		/// error for it.
		/// </summary>
		public void SendMessage(string method, object arg = null) {
			foreach (Component c in components.ToArray()) if (c is MonoBehaviour) Engine.send((MonoBehaviour)c, method, arg);
		}

		public static GameObject Find(string name) {
			// Matches the whole name only; Unity's Find also accepts a path with slashes.
			foreach (GameObject go in Engine.activeObjects()) if (go.name == name) return go;
			return null;
		}
		/// <summary>
		/// An undefined tag gives an empty array here; Unity throws for a tag not in its tag list.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.activeObjects().FindAll(go => go.tag == tag).ToArray();
		}

		internal void destroy() {
			foreach (Transform child in transform) child.gameObject.destroy();
			if (transform.parent != null) transform.parent.children.Remove(transform);
			foreach (Component c in components) c.destroyed = true;
			destroyed = true;
			Engine.objects.Remove(this);
		}
		internal GameObject cloneInto(Dictionary<Object, Object> map, Transform parent) {
			GameObject go = new GameObject(name);
			go.tag = tag; go.layer = layer; go.activeSelf_ = activeSelf_;
			map[this] = go; map[transform] = go.transform;
			go.transform.localPosition = transform.localPosition;
			go.transform.localRotation = transform.localRotation;
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (Component c in components) {
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in transform) child.gameObject.cloneInto(map, go.transform);
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string method, object arg = null) { gameObject.SendMessage(method, arg); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.startCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string method) {
			MethodInfo m = Engine.method(GetType(), method);
			return Engine.startCoroutine(this, (IEnumerator)m.Invoke(this, null), method);
		}
		public void StopCoroutine(string method) { Engine.stopCoroutines(this, method); }
		public void StopAllCoroutines() { Engine.stopCoroutines(this, null); }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal bool stopped;
		internal float resumeAt;
		internal int resumeFrame;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class ExecuteInEditModeAttribute : Attribute { }
	public class RPCAttribute : Attribute { }
}
