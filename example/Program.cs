// Stand-in for the Unity player's host program: loads the main scene and runs its frames, turning typed commands into input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

// The game as the program and the tests drive it: Start loads the main scene, Run does one command and returns what it prints.
public static class Game {

	public const float frame = 1f / 30f;
	public static bool over;

	public static void Start(string _prefsPath, int _seed) {
		// The statics are reset before the settings below are written, so the reset cannot undo
		// them.
		Host.Reset();
		Fresh(typeof(Host).Assembly);
		Fresh(typeof(State_Controller).Assembly);
		Fresh(typeof(cInput).Assembly);
		PlayerPrefs.path = _prefsPath;
		UnityEngine.Random.seed = _seed;
		Resources.Provider = Prefabs.Build;
		over = false;
		Host.LoadScene(Scene.Build);
	}

	// The static fields of the scripts and plug-ins back to their first values, as in a new process:
	// cleared, then each static constructor run again (called directly, as reflection runs it only once).
	static void Fresh(Assembly _assembly) {
		// Types with open generic parameters are skipped, since their static fields cannot be set.
		foreach (Type type in _assembly.GetTypes().Where(t => !t.ContainsGenericParameters)) {
			// Constants and readonly fields are left as they are; every other static goes to zero
			// or null before the static constructor runs.
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
				field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
			if (type.TypeInitializer == null) continue;
			// The method is attached to the type's module and skips visibility checks, so it can
			// call the private static constructor.
			DynamicMethod rerun = new DynamicMethod("Rerun", null, Type.EmptyTypes, type.Module, true);
			ILGenerator code = rerun.GetILGenerator();
			code.Emit(OpCodes.Call, type.TypeInitializer);
			code.Emit(OpCodes.Ret);
			rerun.Invoke(null, null);
		}
	}

	// wait S | press KEY | hold KEY | release KEY | mouse X Y | aim X Z | click OBJECT METHOD [VALUE] | check OBJECT [true|false] | show | quit
	public static string Run(string _command) {
		// '#' starts a comment. Blank lines, and every line after quit, return an empty string.
		string line = _command.Split('#')[0].Trim();
		if (line.Length == 0 || over) return "";
		// A null separator splits on any whitespace and drops empty words.
		string[] word = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string output = "";
		try {
			switch (word[0]) {
				// With 30 frames a second, "wait 0.5" runs 15 frames.
				case "wait": Frames(Mathf.RoundToInt(Number(word[1]) / frame)); break;
				case "press": Input.Press(Key(word[1])); Frames(2); break;	// down in the first frame, up in the second
				case "hold": Input.Hold(Key(word[1])); Frames(1); break;
				case "release": Input.Release(Key(word[1])); Frames(1); break;
				case "mouse": Input.mousePosition = new Vector3(Number(word[1]), Number(word[2]), 0); break;
				case "aim": Aim(Number(word[1]), Number(word[2])); break;
				case "click": output = Click(word); break;
				case "check": output = Check(word); break;
				case "show": output = Scene.Show(); break;
				case "quit": over = true; break;
				default: output = "error: unknown command: " + line + "\n"; break;
			}
		}
		catch (Exception e) {
			// A missing word or a bad number becomes an error line. Frames already run by the
			// command stay run.
			output = "error: " + line + ": " + e.Message + "\n";
		}
		// A quit requested by the scripts also ends the input loop.
		if (Host.quit) over = true;
		return output;
	}

	static void Frames(int _count) {
		for (int i = 0; i < _count && !Host.quit; i++) Host.Step(frame);
	}

	static float Number(string _text) { return float.Parse(_text, CultureInfo.InvariantCulture); }
	static KeyCode Key(string _name) { return (KeyCode)Enum.Parse(typeof(KeyCode), _name, true); }

	// The pointer onto the world point (X, Z) at the height of the player's plane, where the aiming meets it.
	static void Aim(float _x, float _z) {
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		float y = player == null ? 0f : player.transform.position.y;
		Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(_x, y, _z));
	}

	// The message a clicked widget sends to its receiver, VALUE made the type of the method's parameter; then a frame.
	static string Click(string[] _word) {
		GameObject target = GameObject.Find(_word[1]);
		if (target == null) return "error: no object " + _word[1] + "\n";
		MethodInfo method = target.GetComponents<MonoBehaviour>()
			.Select(m => m.GetType().GetMethod(_word[2], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			.FirstOrDefault(m => m != null);
		if (method == null) return "error: " + _word[1] + " has no " + _word[2] + "\n";
		ParameterInfo[] parameters = method.GetParameters();
		// All remaining words are joined, so a value may hold spaces. Methods without exactly one
		// parameter are sent no value, and extra words are ignored.
		if (_word.Length > 3 && parameters.Length == 1) {
			string value = string.Join(" ", _word.Skip(3));
			Type type = parameters[0].ParameterType;
			target.SendMessage(_word[2], type.IsEnum ? Enum.Parse(type, value, true) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
		}
		else target.SendMessage(_word[2]);
		Frames(1);
		return "";
	}

	// A checkbox set as a click sets it; then a frame.
	static string Check(string[] _word) {
		GameObject target = GameObject.Find(_word[1]);
		UICheckbox box = target == null ? null : target.GetComponent<UICheckbox>();
		if (box == null) return "error: no checkbox " + _word[1] + "\n";
		// "check NAME" with no value means true.
		box.isChecked = _word.Length < 3 || bool.Parse(_word[2]);
		Frames(1);
		return "";
	}
}

static class Program {

	// The prefs file and the random seed: --prefs PATH / --seed N, else GC_PREFS / GC_SEED, else a file in the home folder and 1.
	static void Main(string[] _args) {
		string home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ghostly_confinements_prefs");
		Game.Start(Setting(_args, "--prefs", "GC_PREFS", home), int.Parse(Setting(_args, "--seed", "GC_SEED", "1")));
		string line;
		while (!Game.over && (line = Console.ReadLine()) != null) Console.Write(Game.Run(line));
	}

	static string Setting(string[] _args, string _flag, string _variable, string _default) {
		int at = Array.IndexOf(_args, _flag);
		// A flag given last, with no value after it, falls back to the environment variable.
		if (at >= 0 && at + 1 < _args.Length) return _args[at + 1];
		return Environment.GetEnvironmentVariable(_variable) ?? _default;
	}
}
