// Stand-in for the Unity engine: saved preferences, resources, textures, sound, rendering state, screen and log.
// Sound and pictures are not produced; their state is kept for the scripts to read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using StbImageSharp;

namespace UnityEngine {
	// Kept in a file across runs, one "key<TAB>value" a line.
	public static class PlayerPrefs {
		static string file;
		static Dictionary<string, int> values;

		public static string path { get { return file; } set { file = value; values = null; } }
		static Dictionary<string, int> Values {
			get {
				if (values == null) values = !File.Exists(file) ? new Dictionary<string, int>()
					: File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1], CultureInfo.InvariantCulture));
				return values;
			}
		}
		public static int GetInt(string _key, int _default = 0) { return Values.TryGetValue(_key, out int v) ? v : _default; }
		public static void SetInt(string _key, int _value) {
			Values[_key] = _value;
			File.WriteAllLines(file, values.Select(v => v.Key + "\t" + v.Value.ToString(CultureInfo.InvariantCulture)));
		}
		public static bool HasKey(string _key) { return Values.ContainsKey(_key); }
		public static void DeleteAll() { Values.Clear(); File.Delete(file); }
	}

	public class AsyncOperation : YieldInstruction {}

	// Prefabs come from the host's Provider; other paths are PNG files under src/Assets/Resources.
	public static class Resources {
		public static Func<string, GameObject> Provider;
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static string root;

		public static Object Load(string _path) {
			if (cache.TryGetValue(_path, out Object found)) return found;
			Object loaded = null;
			if (Provider != null) {
				Host.buildingAsset = true;
				try { loaded = Provider(_path); } finally { Host.buildingAsset = false; }
			}
			if (loaded == null) loaded = Texture2D.Read(Path.Combine(Root, _path + ".png"));
			if (loaded != null) loaded.name = Path.GetFileName(_path);
			return cache[_path] = loaded;
		}
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		static string Root {
			get {
				for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); root == null && d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "src", "Assets", "Resources"))) root = Path.Combine(d.FullName, "src", "Assets", "Resources");
				return root ?? "";
			}
		}
	}

	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		Color[] pixels;
		internal static Texture2D Read(string _file) {
			if (!File.Exists(_file)) return null;
			ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(_file), ColorComponents.RedGreenBlueAlpha);
			Texture2D t = new Texture2D { width = image.Width, height = image.Height, pixels = new Color[image.Width * image.Height] };
			for (int i = 0; i < t.pixels.Length; i++) {
				int x = i % image.Width, y = image.Height - 1 - i / image.Width;
				byte[] d = image.Data;
				t.pixels[y * image.Width + x] = new Color(d[i * 4] / 255f, d[i * 4 + 1] / 255f, d[i * 4 + 2] / 255f, d[i * 4 + 3] / 255f);
			}
			return t;
		}
		// Unity's origin: (0, 0) is the bottom-left pixel.
		public Color GetPixel(int _x, int _y) { return pixels[Math.Clamp(_y, 0, height - 1) * width + Math.Clamp(_x, 0, width - 1)]; }
	}

	public class Material : Object {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material sharedMaterial = new Material();
		bool ownMaterial;
		// As Unity: the first use of material gives this renderer its own copy.
		public Material material {
			get {
				if (!ownMaterial) { sharedMaterial = (Material)Instantiate(sharedMaterial); ownMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
	}

	public class AudioClip : Object {}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, time;
		public bool loop, ignoreListenerVolume, bypassEffects;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// In this stub isPlaying stays true until Stop is called, since no sound plays, unlike a
		/// Unity AudioSource, where it turns false once a clip that does not loop has ended.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip _clip) {}
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public struct Resolution {
		public int width, height;
	}

	public static class Screen {
		public static Resolution[] resolutions = new[] { R(640, 480), R(800, 600), R(1024, 768), R(1280, 720), R(1920, 1080) };
		public static Resolution currentResolution = R(1024, 768);
		public static bool fullScreen;
		/// <summary>
		/// In this stub width and height follow currentResolution and SetResolution, unlike Unity,
		/// where they give the window's size and a windowed SetResolution leaves currentResolution,
		/// the display's mode, as it was.
		/// </summary>
		public static int width { get { return currentResolution.width; } }
		public static int height { get { return currentResolution.height; } }
		static Resolution R(int _w, int _h) { return new Resolution { width = _w, height = _h }; }
		public static void SetResolution(int _width, int _height, bool _fullScreen) { currentResolution = R(_width, _height); fullScreen = _fullScreen; }
	}

	public static class QualitySettings {
		public static int vSyncCount, antiAliasing;
	}

	public static class RenderSettings {
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
	}

	public enum CursorMode { Auto }

	public static class Cursor {
		public static void SetCursor(Texture2D _texture, Vector2 _hotspot, CursorMode _mode) {}
	}

	public static class Application {
		public static void Quit() { Host.quit = true; }
	}

	public static class Debug {
		public static void Log(object _message) { Console.Error.WriteLine(_message); }
		public static void LogError(object _message) { Console.Error.WriteLine("Error: " + _message); }
		public static void DrawLine(Vector3 _start, Vector3 _end) {}
	}
}
