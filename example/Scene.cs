// Stand-in for the Unity editor's main scene: its objects by the names the scripts look up, and a text view of the screen.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using static System.FormattableString;

/// <summary>
/// Creates the scene's objects under the names the scripts look up, and renders the current screen
/// as text for the show command.
/// </summary>
public static class Scene {

	// The menus and messages: object, script, children. A child's widget follows from its name (see Widget);
	// "child>Handler" makes the menu the receiver of the widget's Handler.
	static readonly (string name, System.Type script, string children)[] guis = {
		("SplashScreen", typeof(GUI_SplashScreen), "Texture"),
		("Menu_MainMenu", typeof(GUI_MainMenu), "lbl_Score_Story lbl_Score_Arcade lbl_Round_Arcade"),
		("Message_Version", typeof(GUI_VersionNotices), "copyright version"),
		("Menu_ModeSelect", typeof(GUI_ModeSelectMenu), "Btn_Continue"),
		("Menu_ArenaSelect", typeof(GUI_ArenaSelectMenu), "lbl_ArenaNumber lbl_ArenaTitle PreviewTexture Chk_Easy>OnEasyChecked Chk_Normal>OnNormalChecked Chk_Hard>OnHardChecked"),
		("Menu_HighScores", typeof(GUI_HighScoresMenu), "lbl_Score_Story lbl_Score_Arcade lbl_Round_Arcade"),
		("Menu_Credits", typeof(GUI_CreditsMenu), ""),
		("Menu_HowTo", typeof(GUI_HowTo), "lbl_PageNumber lbl_Text Texture_Illustration"),
		("Menu_Options", typeof(GUI_OptionsMenu), ""),
		("Menu_Sound", typeof(GUI_SoundMenu), ""),
		("Menu_Display", typeof(GUI_DisplayMenu), "Popup_Resolution>OnResolutionChange Chk_FullScreen>OnFullScreenChecked Chk_VSync>OnVSyncChecked Chk_Antialiasing>OnAntiAliasingChecked"),
		("Menu_Controls", typeof(GUI_ControlsMenu), "uplabel up2label downlabel down2label leftlabel left2label rightlabel right2label attacklabel attack2label speciallabel special2label pauselabel pause2label"),
		("Menu_DeleteConfirm", typeof(GUI_DeleteConfirm), ""),
		("Menu_Pause", typeof(GUI_PauseMenu), ""),
		("Menu_Lose", typeof(GUI_LoseMenu), ""),
		("Menu_LevelComplete", typeof(GUI_LevelComplete), "lbl_YouLose"),
		("Menu_Illustration", typeof(GUI_Illustration), "Lbl_StoryText IllustrationTexture"),
		("Message_LevelBeginning", typeof(GUI_LevelBeginning), "lbl_Begin"),
		("Message_WaveBeginning", typeof(GUI_WaveStartMessage), "lbl_Begin"),
		("Message_WaveComplete", typeof(GUI_WaveCompleteMessage), "lbl_Win"),
		("Message_Loading", null, ""),
		("Message_Arrow_01", typeof(GUI_ExitArrow), "Arrow"),
		("Message_Arrow_02", typeof(GUI_ExitArrow), "Arrow"),
		("HUD", typeof(GUI_HUD), "Sprite_Charge Sprite_PowerUp Sprite_Flash Sprite_HealthFlash Label_Charge Label_Shield Label_Score BlastCharge"),
	};

	/// <summary>
	/// Holds every menu in guis order. Show scans only these, and Build clears the list first so a
	/// rebuild does not keep the old objects.
	/// </summary>
	static List<GameObject> screens = new List<GameObject>();

	// The menus wait off screen: GUI_Controller moves each one to the centre as it shows it.
	static readonly Vector3 parked = new Vector3(10000f, 0f, 0f);

	// The scene as Unity loads it. The menus come first: GUI_Controller hides them as it wakes.
	public static void Build() {
		screens.Clear();
		foreach (var gui in guis) {
			GameObject menu = new GameObject(gui.name);
			menu.transform.localPosition = parked;
			// Message_Loading has no script, so it gets no component.
			if (gui.script != null) menu.AddComponent(gui.script);
			// Children split on spaces, then each on '>' into a name and an optional handler. An
			// empty string gives no children.
			foreach (string child in gui.children.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
				Widget(menu, child.Split('>'));
			screens.Add(menu);
		}
		// Every checkbox under the arena menu shares the menu as its radio root, so Easy, Normal
		// and Hard act as one group, with Normal checked at the start.
		Transform difficulty = GameObject.Find("Menu_ArenaSelect").transform;
		foreach (UICheckbox box in difficulty.GetComponentsInChildren<UICheckbox>()) box.radioButtonRoot = difficulty;
		difficulty.FindChild("Chk_Normal").GetComponent<UICheckbox>().isChecked = true;
		difficulty.FindChild("PreviewTexture").GetComponent<UITexture>().mainTexture = (Texture)Resources.Load("Bitmaps/Previews/Preview_TheMire");

		GameObject hud = GameObject.Find("HUD");
		// The HUD starts with the blank power-up sprite, and the score shows as eight digits: 0
		// formatted with D8 is 00000000.
		hud.transform.FindChild("Sprite_PowerUp").GetComponent<UISprite>().spriteName = "PowerUp_Blank";
		hud.transform.FindChild("Label_Score").GetComponent<UILabel>().text = 0.ToString("D8");
		// The score sound object gets its AudioSource from Sound, and then a clip named ScoreCount
		// on that source.
		hud.GetComponent<GUI_HUD>().scoreSoundObject = Sound("Audio_ScoreSound", typeof(Audio_ScoreSound));
		hud.GetComponent<GUI_HUD>().scoreSoundObject.audio.clip = new AudioClip { name = "ScoreCount" };
		hud.GetComponent<GUI_HUD>().powerUpSoundObject = Sound("Audio_GUIEffects", typeof(Audio_GUIEffects));
		// Track in Show looks these producers up again by name, so the sound line depends on these
		// exact names.
		Sound("AmbienceProducer", typeof(Audio_AmbienceController));
		Sound("MusicProducer", typeof(Audio_MusicController));

		// The main camera holds the listener, so it is the sound menu's listenerOwner.
		GameObject mainCamera = new GameObject("Main Camera");
		// Camera.main finds the camera by the MainCamera tag, and Aim relies on it to turn world
		// points into screen points.
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		mainCamera.AddComponent<Camera_Starter>();
		mainCamera.AddComponent<Audio_VolumeController>();
		GameObject.Find("Menu_Sound").GetComponent<GUI_SoundMenu>().listenerOwner = mainCamera;
		GameObject.Find("Menu_Options").GetComponent<GUI_OptionsMenu>().listenerOwner = mainCamera;

		GameObject cover = new GameObject("Camera_Cover");
		cover.AddComponent<Camera>();
		cover.AddComponent<Camera_LensCover>();
		// LensCover is created with a Renderer and then parented to the cover camera, without
		// setting its local position.
		new GameObject("LensCover").AddComponent<Renderer>().transform.parent = cover.transform;

		new GameObject("Camera").AddComponent<Camera>();
		new GameObject("GUI_Cursor").AddComponent<GUI_Cursor>();

		// Show finds this object by the name GameController and reads Arcade_Playthrough or
		// Story_Playthrough from it.
		GameObject controller = new GameObject("GameController");
		controller.AddComponent<GUI_Controller>();
		controller.AddComponent<State_Controller>();
		controller.AddComponent<Input_SetUp>();
		controller.AddComponent<Level_Database>();
		controller.AddComponent<Arena_Database>();
		controller.AddComponent<Illustration_Database>();
		controller.AddComponent<Level_Stats>();
		controller.AddComponent<Enemies_Killed>();
	}

	// A child of a menu with the widget its name calls for.
	static void Widget(GameObject _menu, string[] _spec) {
		GameObject child = new GameObject(_spec[0]);
		child.transform.parent = _menu.transform;
		string name = _spec[0];
		// The tests run in order and the first match wins. Chk_ and Popup_ widgets send to the
		// menu, using the handler after '>', so those names need one.
		if (name.StartsWith("Chk_")) {
			UICheckbox box = child.AddComponent<UICheckbox>();
			box.eventReceiver = _menu;
			box.functionName = _spec[1];
		}
		else if (name.StartsWith("Popup_")) {
			UIPopupList list = child.AddComponent<UIPopupList>();
			list.eventReceiver = _menu;
			list.functionName = _spec[1];
		}
		else if (name.StartsWith("Btn_")) child.AddComponent<UIButton>();
		else if (name == "BlastCharge") child.AddComponent<UISlider>();
		else if (name.Contains("Texture")) child.AddComponent<UITexture>();
		else if (name.StartsWith("Sprite_") || name == "Arrow") child.AddComponent<UISprite>();
		else if (name.ToLower().StartsWith("lbl") || name.StartsWith("Label_") || name.EndsWith("label")) child.AddComponent<UILabel>();
	}

	// An object with an AudioSource and its sound script, each AudioClip field of the script given a clip of that name.
	static GameObject Sound(string _name, System.Type _script) {
		GameObject sound = new GameObject(_name);
		sound.AddComponent<AudioSource>();
		Component script = sound.AddComponent(_script);
		// Only public fields whose type is exactly AudioClip get a clip, named after the field.
		foreach (FieldInfo field in _script.GetFields().Where(f => f.FieldType == typeof(AudioClip)))
			field.SetValue(script, new AudioClip { name = field.Name });
		return sound;
	}

	// What is on screen: state, sound, the shown menus and messages with their widgets, the HUD's data and the board.
	public static string Show() {
		StringBuilder text = new StringBuilder();
		GameObject controller = GameObject.Find("GameController");
		string play = "";
		// If both playthroughs are present, the story level wins because it is assigned last.
		// levelNumber is shown plus one, so 0 prints level 1.
		if (controller.GetComponent<Arcade_Playthrough>() != null) play = "  round " + controller.GetComponent<Arcade_Playthrough>().waveNumber;
		if (controller.GetComponent<Story_Playthrough>() != null) play = "  level " + (controller.GetComponent<Story_Playthrough>().levelNumber + 1);
		text.AppendLine(Invariant($"state {State_Controller.currentState}{play}  time {Time.time:0.00}  timeScale {Time.timeScale}  screen {Screen.width}x{Screen.height}{(Screen.fullScreen ? " full" : " window")}"));
		text.AppendLine(Invariant($"sound listener {AudioListener.volume:0.00}  ambience {Track("AmbienceProducer")}  music {Track("MusicProducer")}"));
		// A menu counts as shown only if it is active and lies within one screen width and height
		// of the origin. Menus parked at x 10000 are left out unless the screen is wider than
		// that.
		foreach (GameObject screen in screens.Where(s => s.activeSelf && Mathf.Abs(s.transform.localPosition.x) < Screen.width && Mathf.Abs(s.transform.localPosition.y) < Screen.height)) {
			text.AppendLine(screen.name);
			// Only active children are listed, and a null from Value hides plain objects.
			foreach (Transform child in screen.transform.Cast<Transform>().Where(c => c.gameObject.activeSelf)) {
				string value = Value(child.gameObject);
				if (value != null) text.AppendLine("  " + child.name + ": " + value);
			}
			// The HUD gets an extra line read from PlayerData and ScoreRecorder.
			if (screen.name == "HUD")
				text.AppendLine(Invariant($"  data: health {PlayerData.GetHealth()}, charge {PlayerData.GetCharge()} {PlayerData.GetColor()}, power-up {PlayerData.GetPowerUp()} {PlayerData.GetPowerUpTime():0.0} s, blast {PlayerData.GetBlast():0.00}, score {ScoreRecorder.GetScore()}"));
		}
		Board(text);
		return text.ToString();
	}

	static string Track(string _producer) {
		// Finds the producer by name each time and prints its clip, playing or stopped, and
		// volume, for example none stopped 1.00.
		AudioSource source = GameObject.Find(_producer).GetComponent<AudioSource>();
		string clip = source.clip == null ? "none" : source.clip.name;
		return Invariant($"{clip} {(source.isPlaying ? "playing" : "stopped")} {source.volume:0.00}");
	}

	// A widget's state as text (with its colour unless white, its alpha unless 1), or null for a plain object.
	static string Value(GameObject _object) {
		UIWidget widget = _object.GetComponent<UIWidget>();
		if (widget != null) {
			// White is detected by r + g + b reaching 3. Pure red (1, 0, 0) prints (255,0,0), and
			// an alpha of 0.5 adds alpha 0.50.
			Color c = widget.color;
			string look = (c.r + c.g + c.b < 3f ? Invariant($" ({Mathf.RoundToInt(c.r * 255)},{Mathf.RoundToInt(c.g * 255)},{Mathf.RoundToInt(c.b * 255)})") : "")
				+ (c.a < 1f ? Invariant($" alpha {c.a:0.00}") : "");
			// Newlines become a literal backslash-n so each widget stays on one output line.
			if (widget is UILabel label) return (label.text ?? "").Replace("\n", "\\n") + look;
			if (widget is UISprite sprite) return sprite.spriteName + look;
			// This relies on any other UIWidget being a UITexture, and a missing texture prints
			// none.
			Texture picture = ((UITexture)widget).mainTexture;
			return (picture == null ? "none" : picture.name) + look;
		}
		UISlider slider = _object.GetComponent<UISlider>();
		if (slider != null) return Invariant($"{slider.sliderValue:0.00}");
		UICheckbox box = _object.GetComponent<UICheckbox>();
		if (box != null) return box.isChecked ? "on" : "off";
		UIPopupList list = _object.GetComponent<UIPopupList>();
		// Prints the selection, then " of ", then every item separated by spaces.
		if (list != null) return list.selection + " of " + string.Join(" ", list.items);
		UIButton button = _object.GetComponent<UIButton>();
		if (button != null) return button.isEnabled ? "enabled" : "disabled";
		return null;
	}

	// The board from above, high z at the top: tiles '.', blocks '#', sigils by the first letter of their colour
	// (power-ups 'W'), enemies by the lower-case letter of theirs ('e' without one), the player '@'.
	static void Board(StringBuilder _text) {
		// Later layers overwrite earlier ones in the same cell: tiles first, then blocks, sigils,
		// enemies and finally the player.
		Dictionary<(int x, int z), char> cells = new Dictionary<(int x, int z), char>();
		// Each tile's Vector2 carries x and z. With no tiles nothing is printed at all, not even
		// the player line.
		if (ArenaData.tileList != null) foreach (Vector2 tile in ArenaData.tileList) cells[Cell(new Vector3(tile.x, 0, tile.y))] = '.';
		if (cells.Count == 0) return;
		// The count is taken before blocks are added, so it is the number of distinct tile cells.
		int tiles = cells.Count;
		foreach (GameObject block in GameObject.FindGameObjectsWithTag("Block")) cells[Cell(block.transform.position)] = '#';

		// The dictionary is sorted so counts print in letter order: two red sigils and one blue
		// give sigils 3 (B1 R2).
		SortedDictionary<char, int> sigils = new SortedDictionary<char, int>();
		List<string> lines = new List<string>();
		foreach (GameObject item in GameObject.FindGameObjectsWithTag("Item")) {
			Sigil_Receiver sigil = item.GetComponent<Sigil_Receiver>();
			Sigil_PowerUp power = item.GetComponent<Sigil_PowerUp>();
			// The letter is the first character of the CColor name. Power-ups show as W, and an
			// item with neither script shows as '?'.
			char letter = sigil != null ? sigil.sigilType.ToString()[0] : power != null ? 'W' : '?';
			cells[Cell(item.transform.position)] = letter;
			// Power-ups are listed on their own lines and left out of the sigil counts, while '?'
			// items are counted.
			if (power != null) lines.Add("power-up " + power.thisPower + " " + At(item));
			else sigils[letter] = sigils.TryGetValue(letter, out int n) ? n + 1 : 1;
		}
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("NPC");
		foreach (GameObject enemy in enemies) {
			Enemy_Color color = enemy.GetComponent<Enemy_Color>();
			// Red becomes r and Purple p. An enemy without Enemy_Color, or with CColor.None like
			// the masked monster, shows as e.
			char letter = color == null || color.GetColor() == CColor.None ? 'e' : char.ToLower(color.GetColor().ToString()[0]);
			cells[Cell(enemy.transform.position)] = letter;
			lines.Add("enemy " + letter + " " + enemy.name + " " + At(enemy));
		}
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player != null) cells[Cell(player.transform.position)] = '@';

		// The bounds come from every marked cell, so an enemy or the player off the tiles widens
		// the grid.
		int left = cells.Keys.Min(c => c.x), right = cells.Keys.Max(c => c.x);
		int bottom = cells.Keys.Min(c => c.z), top = cells.Keys.Max(c => c.z);
		_text.AppendLine(Invariant($"board x {left}..{right}, z {top} (top row) to {bottom}"));
		// Rows print from the highest z down. Empty cells are spaces, and trailing spaces are
		// trimmed.
		for (int z = top; z >= bottom; z--) {
			StringBuilder row = new StringBuilder("  ");
			for (int x = left; x <= right; x++) row.Append(cells.TryGetValue((x, z), out char c) ? c : ' ');
			_text.AppendLine(row.ToString().TrimEnd());
		}
		string counts = string.Join(" ", sigils.Select(s => s.Key + "" + s.Value));
		_text.AppendLine("player " + (player == null ? "none" : At(player)) + Invariant($"  tiles {tiles}  sigils {sigils.Values.Sum()} ({counts})  enemies {enemies.Length}"));
		foreach (string line in lines) _text.AppendLine(line);
	}

	/// <summary>
	/// Rounds to the nearest whole unit: (2.4, 0, 7.6) maps to cell (2, 8).
	/// </summary>
	static (int x, int z) Cell(Vector3 _position) { return (Mathf.RoundToInt(_position.x), Mathf.RoundToInt(_position.z)); }
	static string At(GameObject _object) { (int x, int z) c = Cell(_object.transform.position); return Invariant($"({c.x},{c.z})"); }
}
