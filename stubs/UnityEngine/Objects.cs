// Stand-in for the Unity engine: objects, components, transforms, messages and the life cycle of scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type _type) { type = _type; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {}

	public class Object {
		public string name;
		internal bool destroyed;

		static bool IsNull(Object _o) { return (object)_o == null || _o.destroyed; }
		public static bool operator ==(Object _a, Object _b) { return IsNull(_a) || IsNull(_b) ? IsNull(_a) && IsNull(_b) : ReferenceEquals(_a, _b); }
		public static bool operator !=(Object _a, Object _b) { return !(_a == _b); }
		public override bool Equals(object _other) { return _other is Object o ? this == o : _other == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object _original) {
			if (_original is GameObject go) return Cloner.Clone(go);
			if (_original is Component c) return Cloner.Clone(c.gameObject).GetComponent(c.GetType());
			Object copy = (Object)_original.MemberwiseClone();
			copy.destroyed = false;
			return copy;
		}
		public static void Destroy(Object _obj) { Destroy(_obj, 0); }
		public static void Destroy(Object _obj, float _delay) {
			if (!IsNull(_obj)) Host.destroyQueue.Add(new KeyValuePair<float, Object>(Time.time + _delay, _obj));
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool isAsset;
		bool active = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") {}
		public GameObject(string _name) {
			name = _name;
			isAsset = Host.buildingAsset;
			transform = new Transform();
			Attach(transform);
			if (!isAsset) Host.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !isAsset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool _value) {
			if (_value == active) return;
			List<GameObject> tree = transform.Tree().Select(t => t.gameObject).ToList();
			bool[] before = tree.Select(g => g.activeInHierarchy).ToArray();
			active = _value;
			for (int i = 0; i < tree.Count; i++) {
				if (tree[i].activeInHierarchy == before[i]) continue;
				if (before[i]) tree[i].Deactivate(); else tree[i].Activate();
			}
		}
		internal void Activate() {
			if (Host.loading) return;
			foreach (Behaviour b in components.OfType<Behaviour>().ToList()) {
				if (!activeInHierarchy) return;
				if (!b.awoken) { b.awoken = true; b.Call("Awake"); }
				if (b.enabled && activeInHierarchy) b.Call("OnEnable");
			}
		}
		internal void Deactivate() {
			foreach (Behaviour b in components.OfType<Behaviour>().ToList()) {
				if (b.enabled && b.awoken) b.Call("OnDisable");
				if (b is MonoBehaviour m) m.StopAllCoroutines();
			}
		}

		internal T Attach<T>(T _component) where T : Component {
			_component.gameObject = this;
			_component.name = name;
			components.Add(_component);
			return _component;
		}
		public Component AddComponent(Type _type) {
			foreach (RequireComponent r in _type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = Attach((Component)Activator.CreateInstance(_type));
			if (c is Behaviour && activeInHierarchy && !Host.loading) {
				Behaviour b = (Behaviour)c;
				b.awoken = true;
				b.Call("Awake");
				if (b.enabled && activeInHierarchy) b.Call("OnEnable");
			}
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string _typeName) {
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(_typeName)).FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t));
			return type == null ? null : AddComponent(type);
		}

		public Component GetComponent(Type _type) { return components.FirstOrDefault(c => !c.destroyed && _type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool _includeInactive = false) where T : Component {
			return transform.Tree().Where(t => _includeInactive || t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
		}

		public void SendMessage(string _method) { SendMessage(_method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string _method, SendMessageOptions _options) { SendMessage(_method, null, _options); }
		public void SendMessage(string _method, object _value) { SendMessage(_method, _value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string _method, object _value, SendMessageOptions _options) {
			if (!Deliver(_method, _value) && _options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + _method + " has no receiver! (" + name + ")");
		}
		public void SendMessageUpwards(string _method) { SendMessageUpwards(_method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string _method, object _value, SendMessageOptions _options) {
			bool received = false;
			for (Transform t = transform; t != null; t = t.parent) received |= t.gameObject.Deliver(_method, _value);
			if (!received && _options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + _method + " has no receiver!");
		}
		public void BroadcastMessage(string _method) { BroadcastMessage(_method, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string _method, SendMessageOptions _options) { BroadcastMessage(_method, null, _options); }
		public void BroadcastMessage(string _method, object _value, SendMessageOptions _options) {
			bool received = false;
			foreach (Transform t in transform.Tree().ToList()) received |= t.gameObject.Deliver(_method, _value);
			if (!received && _options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + _method + " has no receiver!");
		}
		// Calls the method on every script of this object that has it; false when none has it.
		internal bool Deliver(string _method, object _value) {
			if (!activeInHierarchy) return false;
			bool received = false;
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList()) {
				if (m.destroyed) continue;
				MethodInfo method = Host.FindMethod(m.GetType(), _method);
				if (method == null) continue;
				received = true;
				m.Invoke(method, _value);
			}
			return received;
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		/// <summary>
		/// A name holding '/' is compared whole in this stub, unlike Unity's GameObject.Find, which
		/// reads it as a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string _name) { return Host.objects.FirstOrDefault(g => g.name == _name && g.activeInHierarchy); }
		/// <summary>
		/// In both tag searches, a tag that is not defined just matches nothing in this stub,
		/// unlike Unity, which throws a UnityException for an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string _tag) { return Host.objects.FirstOrDefault(g => g.tag == _tag && g.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string _tag) { return Host.objects.Where(g => g.tag == _tag && g.activeInHierarchy).ToArray(); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool _includeInactive = false) where T : Component { return gameObject.GetComponentsInChildren<T>(_includeInactive); }
		public void SendMessage(string _method) { gameObject.SendMessage(_method); }
		public void SendMessage(string _method, object _value) { gameObject.SendMessage(_method, _value); }
		public void SendMessageUpwards(string _method) { gameObject.SendMessageUpwards(_method); }
		public void BroadcastMessage(string _method, SendMessageOptions _options) { gameObject.BroadcastMessage(_method, _options); }
		public AudioSource audio { get { return gameObject.audio; } }
		public Renderer renderer { get { return gameObject.renderer; } }
	}

	public class Behaviour : Component {
		internal bool awoken;
		internal bool started;
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (value == isEnabled) return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy) Call(value ? "OnEnable" : "OnDisable");
			}
		}
		internal void Call(string _method) {
			if (this is MonoBehaviour m) {
				MethodInfo method = Host.FindMethod(GetType(), _method);
				if (method != null) m.Invoke(method, null);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal List<Coroutine> coroutines = new List<Coroutine>();

		internal void Invoke(MethodInfo _method, object _value) {
			try {
				object[] args = _method.GetParameters().Length == 0 ? null : new object[] { _value };
				object result = _method.Invoke(this, args);
				if (result is IEnumerator routine) StartCoroutine(routine, _method.Name);
			} catch (TargetInvocationException e) {
				Debug.LogError("Exception in " + GetType().Name + "." + _method.Name + ": " + e.InnerException);
			}
		}
		public Coroutine StartCoroutine(IEnumerator _routine) { return StartCoroutine(_routine, null); }
		public Coroutine StartCoroutine(string _method, object _value) {
			MethodInfo method = Host.FindMethod(GetType(), _method);
			if (method == null) { Debug.LogError("Coroutine '" + _method + "' couldn't be started!"); return null; }
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { _value };
			return StartCoroutine((IEnumerator)method.Invoke(this, args), _method);
		}
		Coroutine StartCoroutine(IEnumerator _routine, string _name) {
			if (!gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because " + name + " is inactive!"); return null; }
			Coroutine c = new Coroutine { routine = _routine, owner = this, methodName = _name };
			coroutines.Add(c);
			Host.coroutines.Add(c);
			c.Advance();
			return c;
		}
		public void StopCoroutine(string _method) {
			foreach (Coroutine c in coroutines.Where(c => c.methodName == _method).ToList()) c.Stop();
		}
		public void StopAllCoroutines() {
			foreach (Coroutine c in coroutines.ToList()) c.Stop();
		}
	}

	public class YieldInstruction {}
	public class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float _seconds) { seconds = _seconds; }
	}

	// A running coroutine: resumed after Update once what it waits for is done.
	public sealed class Coroutine : YieldInstruction {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal string methodName;
		internal bool done;
		float resumeTime;
		int resumeFrame;
		Coroutine waitFor;

		internal bool Ready { get { return !done && Time.frameCount >= resumeFrame && Time.time >= resumeTime && (waitFor == null || waitFor.done); } }
		internal void Advance() {
			bool more;
			try {
				more = routine.MoveNext();
			} catch (Exception e) {
				Debug.LogError("Exception in coroutine " + owner.GetType().Name + "." + methodName + ": " + e);
				more = false;
			}
			if (!more) { Stop(); return; }
			object current = routine.Current;
			resumeFrame = Time.frameCount + 1;
			resumeTime = current is WaitForSeconds w ? Time.time + w.seconds : 0;
			waitFor = current as Coroutine;
		}
		internal void Stop() {
			done = true;
			owner.coroutines.Remove(this);
		}
	}

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal IEnumerable<Transform> Tree() {
			yield return this;
			foreach (Transform c in children.ToList()) foreach (Transform t in c.Tree()) yield return t;
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Transform parent {
			get { return parentTransform; }
			set {
				// This stub carries over only the world position and rotation, unlike Unity's
				// parent setter, which also changes localScale so that the world scale stays as it
				// was.
				Vector3 p = position;
				Quaternion r = rotation;
				bool wasActive = gameObject.activeInHierarchy;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
				if (wasActive != gameObject.activeInHierarchy) { if (wasActive) gameObject.Deactivate(); else gameObject.Activate(); }
			}
		}

		public Vector3 TransformPoint(Vector3 _local) {
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, _local);
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint(Vector3 _world) {
			Vector3 p = (parentTransform == null ? _world : parentTransform.InverseTransformPoint(_world)) - localPosition;
			p = Quaternion.Inverse(localRotation) * p;
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public void Rotate(Vector3 _euler) { Rotate(_euler, Space.Self); }
		public void Rotate(Vector3 _euler, Space _space) {
			Quaternion q = Quaternion.Euler(_euler);
			if (_space == Space.Self) localRotation = localRotation * q; else rotation = q * rotation;
		}
		public void Rotate(float _x, float _y, float _z, Space _space) { Rotate(new Vector3(_x, _y, _z), _space); }
		public void Rotate(Vector3 _axis, float _angle, Space _space) {
			if (_space == Space.Self) localRotation = localRotation * Quaternion.AngleAxis(_angle, _axis);
			else rotation = Quaternion.AngleAxis(_angle, _axis) * rotation;
		}
		public void LookAt(Vector3 _point) { rotation = Quaternion.LookRotation(_point - position); }

		public Transform Find(string _path) {
			Transform t = this;
			foreach (string part in _path.Split('/')) {
				t = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string _path) { return Find(_path); }
	}

	// Instantiate: a deep copy of an object's hierarchy, references inside it remapped, as Unity copies prefabs.
	static class Cloner {
		internal static GameObject Clone(GameObject _original) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasLoading = Host.loading;
			Host.loading = true;
			GameObject root = Copy(_original, map);
			root.name = _original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			Host.loading = wasLoading;
			if (!wasLoading) foreach (Transform t in root.transform.Tree().ToList()) if (t.gameObject.activeInHierarchy) t.gameObject.Activate();
			return root;
		}

		static GameObject Copy(GameObject _original, Dictionary<Object, Object> _map) {
			GameObject copy = new GameObject(_original.name) { tag = _original.tag, layer = _original.layer };
			if (!_original.activeSelf) copy.SetActive(false);
			_map[_original] = copy;
			_map[_original.transform] = copy.transform;
			copy.transform.localPosition = _original.transform.localPosition;
			copy.transform.localRotation = _original.transform.localRotation;
			copy.transform.localScale = _original.transform.localScale;
			foreach (Component c in _original.components) {
				if (c is Transform) continue;
				Component n = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
				if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
				_map[c] = n;
			}
			foreach (Transform child in _original.transform.children) {
				GameObject childCopy = Copy(child.gameObject, _map);
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localRotation = child.localRotation;
			}
			return copy;
		}

		// Copies what Unity serializes: public and [SerializeField] fields of scripts, all the state of engine and plug-in parts.
		static void CopyFields(Component _from, Component _to, Dictionary<Object, Object> _map) {
			for (Type type = _from.GetType(); type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType) {
				bool whole = type.Assembly == typeof(Object).Assembly || type.Assembly.GetName().Name == "Plugins";
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// This stub still copies public fields marked [NonSerialized], and readonly
					// ones, unlike Unity's Instantiate, which leaves them as the new instance's
					// initializers set them.
					if (!(whole || f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.Name == "coroutines") continue;
					f.SetValue(_to, Remap(f.GetValue(_from), _map));
				}
			}
		}
		static object Remap(object _value, Dictionary<Object, Object> _map) {
			if (_value is Object o) return _map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (_value is Array a) {
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), _map), i);
				return copy;
			}
			if (_value is IList list && _value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(_value.GetType());
				foreach (object item in list) copy.Add(Remap(item, _map));
				return copy;
			}
			// This stub copies dictionaries into the clone, though Unity does not serialize them,
			// so in Unity a clone's dictionary field keeps its initializer's value.
			if (_value is IDictionary dict && _value.GetType().IsGenericType) return Activator.CreateInstance(_value.GetType(), dict);
			// This stub shares any other reference, such as an instance of a [Serializable] plain
			// class, between original and clone, unlike Unity's Instantiate, which gives the clone
			// its own copy.
			return _value;
		}
	}
}
