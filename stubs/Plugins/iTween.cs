// Stand-in for iTween: position, scale and value tweens, each an iTween component on its object, on scaled time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	private string kind;
	private Hashtable args;
	private bool isRunning;
	private float elapsed;
	private float time;
	private Vector3 start;
	private Vector3 end;

	// Nothing needs warming up here
	public static void Init(GameObject _target) {
	}

	// Pairs of name and value; the names are case-insensitive
	public static Hashtable Hash(params object[] _args) {
		Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < _args.Length; i += 2) table[_args[i]] = _args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject _target, Hashtable _args) {
		Launch(_target, "move", _args, _target.transform.position, (Vector3)_args["position"]);
	}

	public static void ScaleTo(GameObject _target, Hashtable _args) {
		Launch(_target, "scale", _args, _target.transform.localScale, (Vector3)_args["scale"]);
	}

	// The value runs in x; onupdate gets it each frame
	public static void ValueTo(GameObject _target, Hashtable _args) {
		Launch(_target, "value", _args, new Vector3((float)_args["from"], 0, 0), new Vector3((float)_args["to"], 0, 0));
	}

	public static void Stop(GameObject _target) {
		foreach (iTween tween in _target.GetComponents<iTween>()) tween.Halt();
	}

	// A running tween of the same kind is kept if asked for again with the same arguments, else it gives way
	private static void Launch(GameObject _target, string _kind, Hashtable _args, Vector3 _start, Vector3 _end) {
		foreach (iTween other in _target.GetComponents<iTween>()) {
			if (!other.isRunning || other.kind != _kind) continue;
			if (SameArgs(other.args, _args)) return;
			other.Halt();
		}

		iTween tween = _target.AddComponent<iTween>();
		tween.kind = _kind;
		tween.args = _args;
		tween.time = _args.Contains("time") ? (float)_args["time"] : 1f;
		tween.start = _start;
		tween.end = _end;
		tween.isRunning = true;
	}

	private static bool SameArgs(Hashtable _a, Hashtable _b) {
		if (_a.Count != _b.Count) return false;
		foreach (DictionaryEntry entry in _a) {
			if (!_b.Contains(entry.Key) || !object.Equals(_b[entry.Key], entry.Value)) return false;
		}
		return true;
	}

	private void Halt() {
		isRunning = false;
		Destroy(this);
	}

	private void Update() {
		if (!isRunning) return;

		elapsed += Time.deltaTime;
		float percent = Mathf.Min(elapsed / time, 1f);
		Vector3 current = start + (end - start) * Ease(percent);

		if (kind == "move") transform.position = current;
		else if (kind == "scale") transform.localScale = current;
		else if (args.Contains("onupdate")) gameObject.SendMessage((string)args["onupdate"], current.x, SendMessageOptions.DontRequireReceiver);

		// Stopped by onupdate, or not done yet
		if (!isRunning || percent < 1f) return;

		Halt();
		if (args.Contains("oncomplete")) gameObject.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
	}

	private float Ease(float _t) {
		switch ((string)args["easetype"]) {
			case "linear": return _t;
			case "easeInSine": return 1f - Mathf.Cos(_t * Mathf.PI / 2f);
			case "easeOutSine": return Mathf.Sin(_t * Mathf.PI / 2f);
			case "easeInOutQuad": return _t < 0.5f ? 2f * _t * _t : 1f - 2f * (1f - _t) * (1f - _t);
			// easeOutExpo, the default
			default: return _t < 1f ? 1f - Mathf.Pow(2f, -10f * _t) : 1f;
		}
	}
}
