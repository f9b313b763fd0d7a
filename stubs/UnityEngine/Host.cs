// Stand-in for the Unity engine: the frame loop that loads a scene and steps its frames, with time and input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<float, Object>> destroyQueue = new List<KeyValuePair<float, Object>>();
		internal static bool loading, buildingAsset;
		static float fixedClock;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		public static bool quit;

		// Builds the scene with Awake held back, then wakes every active object, as a loaded scene.
		public static void LoadScene(Action _build) {
			loading = true;
			_build();
			loading = false;
			foreach (GameObject g in objects.ToList()) if (g.activeInHierarchy) g.Activate();
		}

		// One frame: input, fixed steps and physics, Start/Update, coroutines, LateUpdate, then destruction.
		public static void Step(float _seconds) {
			Time.frameCount++;
			// Real time here grows by the host's step length, not by the wall clock as in Unity,
			// and timeScale does not touch it.
			Time.realtimeSinceStartup += _seconds;
			// Unity caps deltaTime at Time.maximumDeltaTime, a third of a second by default.
			// Nothing caps it here, so one long step runs every fixed step it spans in one go.
			Time.deltaTime = _seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.NextFrame();
			foreach (MonoBehaviour m in Running()) if (!m.started) { m.started = true; m.Call("Start"); }	// as Unity: Start before the first FixedUpdate and trigger
			for (fixedClock += Time.deltaTime; fixedClock >= Time.fixedDeltaTime; fixedClock -= Time.fixedDeltaTime) {
				foreach (MonoBehaviour m in Running()) m.Call("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			List<MonoBehaviour> running = Running();
			foreach (MonoBehaviour m in running) {
				if (!m.started && Live(m)) { m.started = true; m.Call("Start"); }
			}
			foreach (MonoBehaviour m in running) if (m.started && Live(m)) m.Call("Update");
			foreach (Coroutine c in coroutines.ToList()) if (c.Ready) c.Advance();
			coroutines.RemoveAll(c => c.done);
			foreach (MonoBehaviour m in running) if (m.started && Live(m)) m.Call("LateUpdate");
			DestroyDue();
		}

		static bool Live(MonoBehaviour _m) { return !_m.destroyed && _m.awoken && _m.enabled && _m.gameObject.activeInHierarchy; }
		static List<MonoBehaviour> Running() {
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(Live).ToList();
		}

		static void DestroyDue() {
			List<KeyValuePair<float, Object>> due = destroyQueue.Where(d => d.Key <= Time.time).ToList();
			destroyQueue.RemoveAll(d => d.Key <= Time.time);
			foreach (KeyValuePair<float, Object> d in due) {
				if (d.Value.destroyed) continue;
				if (d.Value is GameObject g) {
					if (g.activeInHierarchy) g.SetActive(false);
					foreach (Transform t in g.transform.Tree().ToList()) {
						foreach (Component c in t.gameObject.components) { if (c is Behaviour b && b.awoken) b.Call("OnDestroy"); c.destroyed = true; }
						t.gameObject.destroyed = true;
						objects.Remove(t.gameObject);
					}
					if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				} else if (d.Value is Component c) {
					if (c is Behaviour b && b.awoken) {
						if (b.enabled && c.gameObject.activeInHierarchy) b.Call("OnDisable");
						b.Call("OnDestroy");
					}
					if (c is MonoBehaviour m) m.StopAllCoroutines();
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				} else d.Value.destroyed = true;
			}
		}

		// A script's method by name, private or inherited; the one taking at most one argument.
		internal static MethodInfo FindMethod(Type _type, string _name) {
			string key = _type.FullName + "." + _name;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = _type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == _name && m.GetParameters().Length <= 1);
			methods[key] = found;
			return found;
		}

		// Ends the scene: its objects compare equal to null from now on. The host starts the engine's state afresh.
		public static void Reset() {
			foreach (GameObject g in objects) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
	}

	/// <summary>
	/// Only the names match Unity's KeyCode. The numbers behind them differ: in Unity, A is 97 and
	/// Space is 32.
	/// </summary>
	public enum KeyCode {
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
		Mouse0, Mouse1, Mouse2
	}

	// Keys as the host feeds them: a press is down for one frame and up the next.
	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static List<KeyValuePair<KeyCode, bool>> queued = new List<KeyValuePair<KeyCode, bool>>();
		static HashSet<KeyCode> releaseNext = new HashSet<KeyCode>();
		public static Vector3 mousePosition;

		public static void Press(KeyCode _key) { Hold(_key); releaseNext.Add(_key); }
		public static void Hold(KeyCode _key) { queued.Add(new KeyValuePair<KeyCode, bool>(_key, true)); }
		public static void Release(KeyCode _key) { queued.Add(new KeyValuePair<KeyCode, bool>(_key, false)); }

		internal static void NextFrame() {
			down.Clear();
			up.Clear();
			foreach (KeyCode k in releaseNext.Where(k => held.Contains(k)).ToList()) { held.Remove(k); up.Add(k); releaseNext.Remove(k); }
			foreach (KeyValuePair<KeyCode, bool> q in queued) {
				if (q.Value && held.Add(q.Key)) down.Add(q.Key);
				if (!q.Value && held.Remove(q.Key)) up.Add(q.Key);
			}
			queued.Clear();
		}

		public static bool GetKey(KeyCode _key) { return held.Contains(_key); }
		public static bool GetKeyDown(KeyCode _key) { return down.Contains(_key); }
		public static bool GetKeyUp(KeyCode _key) { return up.Contains(_key); }
		/// <summary>
		/// This stub parses the enum name, ignoring case, and gives false for an unknown name.
		/// Unity takes its own key names, such as "left shift", and throws on an unknown one.
		/// </summary>
		public static bool GetKeyUp(string _name) { return Enum.TryParse(_name, true, out KeyCode k) && GetKeyUp(k); }
		public static bool anyKeyDown { get { return down.Count > 0; } }
	}
}
