using System;
using System.IO;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as a new run would and feeds it typed commands.
public static class Driver {

	// A fresh run with its own empty prefs file.
	public static void Start(int _seed = 1) {
		// Named per process so separate test processes never share a prefs file.
		string path = Path.Combine(Path.GetTempPath(), "ghostly_prefs_" + Environment.ProcessId);
		// Emptied before each run; File.Delete does nothing when the file is missing.
		File.Delete(path);
		Start(path, _seed);
	}

	// A run on a given prefs file, kept as it is (scores carried from an earlier run).
	public static void Start(string _prefsPath, int _seed = 1) {
		Game.Start(_prefsPath, _seed);
	}

	// Each line of the script as a typed command; all they print.
	public static string Do(string _script) {
		StringBuilder output = new StringBuilder();
		foreach (string line in _script.Split('\n')) output.Append(Game.Run(line));
		return output.ToString();
	}
}
