// Stand-in for the Unity engine (not rebuilt): the scene, the frame loop, messages and coroutines.
// The host (and the tests) drive it: Engine.frame() runs one frame of Time.deltaTime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Action> nextFrame = new List<Action>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int frameCount;

		public static List<GameObject> activeObjects() { return objects.FindAll(go => go.activeInHierarchy); }

		static List<MonoBehaviour> behaviours() {
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (GameObject go in activeObjects())
				foreach (Component c in go.components) if (c is MonoBehaviour && ((MonoBehaviour)c).enabled) l.Add((MonoBehaviour)c);
			return l;
		}

		internal static MethodInfo method(Type t, string name) {
			string key = t.FullName + "." + name;
			if (!methods.ContainsKey(key)) {
				MethodInfo m = null;
				for (; t != null && m == null; t = t.BaseType)
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name) { m = mi; break; }
				methods[key] = m;
			}
			return methods[key];
		}

		// Calls a message on one behaviour, as Unity does: a missing method is no error, and an
		// exception in a script is logged without stopping the frame.
		public static bool send(MonoBehaviour b, string name, object arg) {
			MethodInfo m = method(b.GetType(), name);
			if (m == null || b.destroyed) return false;
			try {
				object r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg });
				if (r is IEnumerator) startCoroutine(b, (IEnumerator)r, name);
			} catch (TargetInvocationException e) {
				Debug.Log("Exception in " + b.GetType().Name + "." + name + ": " + e.InnerException);
			}
			return true;
		}

		// Sends one message to every behaviour in the scene.
		public static void broadcast(string name, object arg = null) {
			foreach (MonoBehaviour b in behaviours()) send(b, name, arg);
		}

		// Runs an action at the start of the next frame (network callbacks).
		public static void later(Action a) { nextFrame.Add(a); }

		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine, string name) {
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(c);
			step(c);
			return c;
		}
		internal static void stopCoroutines(MonoBehaviour owner, string name) {
			foreach (Coroutine c in coroutines) if (c.owner == owner && (name == null || c.name == name)) c.stopped = true;
		}
		static void step(Coroutine c) {
			bool more = false;
			try { more = c.routine.MoveNext(); } catch (Exception e) { Debug.Log("Exception in coroutine " + c.name + ": " + e); }
			if (!more || c.stopped) { c.stopped = true; coroutines.Remove(c); return; }
			WaitForSeconds w = c.routine.Current as WaitForSeconds;
			c.resumeAt = w != null ? Time.time + w.seconds : 0;
			c.resumeFrame = frameCount + 1;
		}

		public static void frame() {
			frameCount++;
			Time.time = frameCount * Time.deltaTime;
			List<Action> todo = nextFrame;
			nextFrame = new List<Action>();
			foreach (Action a in todo) a();
			foreach (MonoBehaviour b in behaviours()) if (!b.started) { b.started = true; send(b, "Start", null); }
			// The physics step, without forces, gravity or collisions: each free body moves by its velocity.
			foreach (GameObject go in activeObjects())
				foreach (Rigidbody rb in go.GetComponents<Rigidbody>()) if (!rb.isKinematic) go.transform.position += rb.velocity * Time.deltaTime;
			foreach (MonoBehaviour b in behaviours()) send(b, "FixedUpdate", null);
			foreach (MonoBehaviour b in behaviours()) send(b, "Update", null);
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.stopped || c.owner.destroyed) { coroutines.Remove(c); continue; }
				if (frameCount >= c.resumeFrame && Time.time >= c.resumeAt && c.owner.gameObject.activeInHierarchy) step(c);
			}
			Camera.current = Camera.main;
			foreach (MonoBehaviour b in behaviours()) send(b, "OnWillRenderObject", null);
			Camera.current = null;
			GUI.controls.Clear();
			foreach (MonoBehaviour b in behaviours()) send(b, "OnGUI", null);
			Input.endFrame();
			if (Application.levelToLoad != null) Application.load();
		}

		// Destroys every object not kept by DontDestroyOnLoad (all of them when everything is true).
		internal static void clear(bool everything) {
			foreach (GameObject go in objects.ToArray()) if ((everything || !go.keep) && go.transform.parent == null) go.destroy();
		}

		// Clears the whole scene and the engine's static state (tests).
		public static void reset() {
			clear(true);
			coroutines.Clear();
			nextFrame.Clear();
			frameCount = 0;
			Time.time = 0;
			Application.reset();
			Input.ResetInputAxes();
			PlayerPrefs.DeleteAll();
		}
	}
}
