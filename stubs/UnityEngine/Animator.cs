// Stand-in for the Unity engine: Animator, its parameters and its current state, which follows a table of bool parameters over game time.
using System.Collections.Generic;

namespace UnityEngine {
	public class Animator : Behaviour {
		private class Row {
			public string parameter;
			public float seconds;
			public string[] states;
		}

		private List<Row> rows = new List<Row>();
		private Dictionary<string, bool> bools = new Dictionary<string, bool>();
		private Dictionary<string, float> since = new Dictionary<string, float>();
		private Dictionary<string, float> floats = new Dictionary<string, float>();
		private Dictionary<int, float> layerWeights = new Dictionary<int, float>();

		// A row of the table: while _parameter is on, the state walks through _states, _seconds each, then repeats. Earlier rows win.
		public void AddStates(string _parameter, float _seconds, params string[] _states) {
			rows.Add(new Row { parameter = _parameter, seconds = _seconds, states = _states });
		}

		public void SetBool(string _name, bool _value) {
			if (_value && !GetBool(_name))
				since[_name] = Time.time;
			bools[_name] = _value;
		}

		public bool GetBool(string _name) {
			bool value;
			return bools.TryGetValue(_name, out value) && value;
		}

		public void SetFloat(string _name, float _value) {
			floats[_name] = _value;
		}

		public void SetLayerWeight(int _layer, float _weight) {
			layerWeights[_layer] = _weight;
		}

		// FNV-1a over the characters: the same number for the same name in every run.
		public static int StringToHash(string _name) {
			uint hash = 2166136261;
			foreach (char letter in _name)
				hash = (hash ^ letter) * 16777619;
			return (int)hash;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int _layer) {
			string state = "Idle";
			foreach (Row row in rows) {
				if (GetBool(row.parameter)) {
					int step = (int)((Time.time - since[row.parameter]) / row.seconds);
					state = row.states[step % row.states.Length];
					break;
				}
			}
			return new AnimatorStateInfo(StringToHash("Base Layer." + state));
		}
	}

	public struct AnimatorStateInfo {
		public readonly int nameHash;

		internal AnimatorStateInfo(int _nameHash) {
			nameHash = _nameHash;
		}
	}
}
