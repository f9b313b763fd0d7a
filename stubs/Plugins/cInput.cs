// Stand-in for cInput: actions bound by key name to two keys each; ChangeKey makes the next key pressed a slot's key.
using System;
using System.Collections.Generic;
using UnityEngine;

public class cInput : MonoBehaviour {

	private static Dictionary<string, KeyCode[]> keys = new Dictionary<string, KeyCode[]>();
	private static Dictionary<string, KeyCode[]> defaults = new Dictionary<string, KeyCode[]>();

	// The slot waiting for a key; an object named cInput watches for it in its Update
	private static string changingAction;
	private static int changingSlot;

	public static void SetKey(string _action, string _primary, string _secondary) {
		defaults[_action] = new KeyCode[] { ToKeyCode(_primary), ToKeyCode(_secondary) };
		keys[_action] = (KeyCode[])defaults[_action].Clone();
	}

	public static bool GetKey(string _action) {
		return Input.GetKey(keys[_action][0]) || Input.GetKey(keys[_action][1]);
	}

	public static bool GetKeyUp(string _action) {
		return Input.GetKeyUp(keys[_action][0]) || Input.GetKeyUp(keys[_action][1]);
	}

	public static bool GetButtonUp(string _action) {
		return GetKeyUp(_action);
	}

	public static void ChangeKey(string _action, int _slot) {
		changingAction = _action;
		changingSlot = _slot;
		if (GameObject.Find("cInput") == null) new GameObject("cInput").AddComponent<cInput>();
	}

	public static string GetText(string _action) {
		return GetText(_action, 1);
	}

	public static string GetText(string _action, int _slot) {
		TakeNewKey();
		return keys[_action][_slot - 1].ToString();
	}

	public static void ResetInputs() {
		foreach (string action in defaults.Keys) keys[action] = (KeyCode[])defaults[action].Clone();
	}

	private void Update() {
		TakeNewKey();
	}

	private static void TakeNewKey() {
		if (changingAction == null || !Input.anyKeyDown) return;
		foreach (KeyCode key in Enum.GetValues(typeof(KeyCode))) {
			if (Input.GetKeyDown(key)) {
				keys[changingAction][changingSlot - 1] = key;
				changingAction = null;
				return;
			}
		}
	}

	private static KeyCode ToKeyCode(string _name) {
		return (KeyCode)Enum.Parse(typeof(KeyCode), _name);
	}
}
