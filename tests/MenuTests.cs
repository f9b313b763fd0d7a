/*
 * Drives the game through its menus with typed command scripts and checks the "show" dump and
 * engine state after each step. Each test starts a fresh run with Driver.Start and waits seven
 * seconds of game time for the splash screen to end. It then clicks menu handlers by object and
 * method name, presses keys or sets checkboxes. Screens reduces a dump to the names of the open
 * top-level screens, so one string compares the whole set. Assert.Contains checks single widget
 * lines, which the dump indents by two spaces. StartWithScores seeds a prefs file before the run,
 * so the saved-score labels have non-zero values to show.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The menu jobs, each as a user runs it: typed commands and what the screen shows.
public class MenuTests {

	// The menus and messages on screen, in the scene's order.
	static string Screens() {
		string[] lines = Driver.Do("show").Split('\n');
		// Skips the dump's first two lines and drops every indented widget line and every empty
		// line, leaving only screen names joined by spaces, such as "Menu_MainMenu
		// Message_Version".
		return string.Join(" ", lines.Skip(2).Where(l => l.Length > 0 && !l.StartsWith(" ")));
	}

	// A run whose prefs already hold scores, shown once the splash screen is over.
	static void StartWithScores() {
		string path = Path.Combine(Path.GetTempPath(), "ghostly_prefs_scores_" + Environment.ProcessId);
		// Deleting the file first means the three seeded keys are the only ones the run finds.
		File.Delete(path);
		// The path is set before the SetInt calls, and the same path goes to Driver.Start, so the
		// run reads these seeded scores.
		PlayerPrefs.path = path;
		PlayerPrefs.SetInt("HighScore_Story", 1234);
		PlayerPrefs.SetInt("HighScore_Arcade", 56789);
		PlayerPrefs.SetInt("HighestRound_Arcade", 7);
		Driver.Start(path);
	}

	[Fact]
	public void SplashThenMainMenuWithSavedScores() {
		StartWithScores();
		// One second in, the splash screen is the only screen and the menu music is still stopped.
		string splash = Driver.Do("wait 1\nshow");
		Assert.Equal("SplashScreen", Screens());
		Assert.Contains("music SongOne stopped", splash);
		// Six more seconds, seven in all, end the splash screen; the other tests wait 7 for the
		// same reason.
		string menu = Driver.Do("wait 6\nshow");
		Assert.Equal("Menu_MainMenu Message_Version", Screens());
		// Scores are padded to eight digits and the round to three, so 1234 shows as 00001234 and
		// 7 as 007.
		Assert.Contains("lbl_Score_Story: 00001234\n  lbl_Score_Arcade: 00056789\n  lbl_Round_Arcade: 007\n", menu);
		Assert.Contains("ambience SwampNoise playing", menu);
		Assert.Contains("music SongOne playing", menu);
		Assert.Equal(0.1f, GameObject.Find("MusicProducer").GetComponent<AudioSource>().time);	// where the menu's music starts
		Assert.NotNull(GameObject.Find("Backdrop_TitleScreen_001(Clone)"));
		// The volume read now is compared with the volume half a second later, which shows the
		// music fading in rather than starting at its final level.
		float music = GameObject.Find("MusicProducer").GetComponent<AudioSource>().volume;
		Driver.Do("wait 0.5");
		Assert.True(GameObject.Find("MusicProducer").GetComponent<AudioSource>().volume > music);
	}

	[Fact]
	public void MainMenuButtonsLeadToTheirMenusAndBack() {
		Driver.Start();
		Driver.Do("wait 7");
		// Each pair is a main-menu handler and the screen it must open.
		string[][] buttons = {
			new[] { "OnPlayPressed", "Menu_ModeSelect" }, new[] { "OnTutorialPressed", "Menu_HowTo" },
			new[] { "OnSettingsPressed", "Menu_Options" }, new[] { "OnCreditsPressed", "Menu_Credits" },
			new[] { "OnHighScoresPressed", "Menu_HighScores" } };
		foreach (string[] b in buttons) {
			Driver.Do("click Menu_MainMenu " + b[0]);
			Assert.Equal("Message_Version " + b[1], Screens());
			// High Scores is left by its own back button; every other screen here is left by
			// Escape.
			Driver.Do(b[1] == "Menu_HighScores" ? "click Menu_HighScores OnBackPressed" : "press Escape");
			Assert.Equal("Menu_MainMenu Message_Version", Screens());
		}
		// The mode-select back button is tested on its own, because the loop leaves that screen by
		// Escape.
		Driver.Do("click Menu_MainMenu OnPlayPressed\nclick Menu_ModeSelect OnBackPressed");
		Assert.Equal("Menu_MainMenu Message_Version", Screens());
		// Checked false first, so the change that follows comes from the Quit click alone.
		Assert.False(Game.over);
		Driver.Do("click Menu_MainMenu OnQuitPressed");
		Assert.True(Game.over);
		// Quit both ends the game loop and asks the host to quit.
		Assert.True(Host.quit);
	}

	[Fact]
	public void HowToPagesAndWrapToMainMenu() {
		Driver.Start();
		string first = Driver.Do("wait 7\nclick Menu_MainMenu OnTutorialPressed\nshow");
		// The tutorial has eight pages, and page N shows the texture HowTo_N.
		Assert.Contains("lbl_PageNumber: 1/8\n  lbl_Text: Move using WASD", first);
		Assert.Contains("Texture_Illustration: HowTo_1\n", first);
		string second = Driver.Do("click Menu_HowTo OnNextPressed\nshow");
		Assert.Contains("lbl_PageNumber: 2/8\n  lbl_Text: Move over multiple tiles", second);
		Assert.Contains("Texture_Illustration: HowTo_2\n", second);
		Driver.Do("click Menu_HowTo OnBackPressed");
		Assert.Contains("lbl_PageNumber: 1/8", Driver.Do("show"));
		// Back on the first page leaves for the main menu instead of staying on page 1.
		Driver.Do("click Menu_HowTo OnBackPressed");
		Assert.Equal("Menu_MainMenu Message_Version", Screens());
		Driver.Do("click Menu_MainMenu OnTutorialPressed");
		// Seven Next clicks move from page 1 to page 8.
		for (int i = 0; i < 7; i++) Driver.Do("click Menu_HowTo OnNextPressed");
		string last = Driver.Do("show");
		Assert.Contains("lbl_PageNumber: 8/8\n  lbl_Text: The HUD at the bottom", last);
		Assert.Contains("Texture_Illustration: HowTo_8\n", last);
		// Next on the last page returns to the main menu; it does not wrap to page 1.
		Driver.Do("click Menu_HowTo OnNextPressed");
		Assert.Equal("Menu_MainMenu Message_Version", Screens());
	}

	[Fact]
	public void HighScoresAndDeletingThem() {
		StartWithScores();
		string scores = Driver.Do("wait 7\nclick Menu_MainMenu OnHighScoresPressed\nshow");
		Assert.Contains("Menu_HighScores\n  lbl_Score_Story: 00001234\n  lbl_Score_Arcade: 00056789\n  lbl_Round_Arcade: 007\n", scores);
		// Delete asks for confirmation before anything is removed.
		Driver.Do("click Menu_HighScores OnDeletePressed");
		Assert.Equal("Message_Version Menu_DeleteConfirm", Screens());
		Driver.Do("click Menu_DeleteConfirm OnNoPressed");
		// No leads to the Options menu, not back to High Scores, and leaves the scores untouched.
		Assert.Equal("Message_Version Menu_Options", Screens());
		Assert.Equal(56789, PlayerPrefs.GetInt("HighScore_Arcade"));
		// Options has its own Delete button, which leads to the same confirmation.
		Driver.Do("click Menu_Options OnDeletePressed\nclick Menu_DeleteConfirm OnYesPressed");
		Assert.Equal("Message_Version Menu_Options", Screens());
		string cleared = Driver.Do("click Menu_Options OnBackPressed\nclick Menu_MainMenu OnHighScoresPressed\nshow");
		// Yes zeroes all three values, as the cleared labels show.
		Assert.Contains("lbl_Score_Story: 00000000\n  lbl_Score_Arcade: 00000000\n  lbl_Round_Arcade: 000\n", cleared);
		Assert.Equal(0, PlayerPrefs.GetInt("HighestRound_Arcade"));
		// The keys stay after deletion with the value 0; they are not removed.
		Assert.True(PlayerPrefs.HasKey("HighScore_Story"));
	}

	[Fact]
	public void SlidersSetListenerAndProducerVolumes() {
		Driver.Start();
		Driver.Do("wait 9\nclick Menu_MainMenu OnSettingsPressed\nclick Menu_Options OnSoundPressed");
		Assert.Equal("Message_Version Menu_Sound", Screens());
		// The sliders get three different values, so a slider wired to the wrong volume would show
		// in the result.
		string sound = Driver.Do("click Menu_Sound OnSFXChange 0.8\nclick Menu_Sound OnMusicChange 0.6\nclick Menu_Sound OnAmbienceChange 0.4\nwait 1\nshow");
		// The listener and producer volumes shown here are not the raw slider values; the test
		// pins the volumes that result after one second.
		Assert.Contains("sound listener 0.40  ambience SwampNoise playing 0.30  music SongOne playing 0.30", sound);
		Driver.Do("press Escape");
		Assert.Equal("Message_Version Menu_Options", Screens());
	}

	[Fact]
	public void DisplayResolutionsAndApply() {
		Driver.Start();
		string display = Driver.Do("wait 7\nclick Menu_MainMenu OnSettingsPressed\nclick Menu_Options OnDisplayPressed\nshow");
		// The screen starts at 1920x1080 in full screen, and the popup opens on that size among
		// its four choices.
		Assert.Contains("screen 1920x1080 full", display);
		Assert.Contains("Popup_Resolution: 1920x1080 of 800x600 1024x768 1280x720 1920x1080\n  Chk_FullScreen: on", display);
		// VSync, antialiasing and the brightness slider take effect at once, without Apply.
		Driver.Do("check Chk_VSync true\ncheck Chk_Antialiasing false\nclick Menu_Display OnSliderChange 0.5");
		Assert.Equal(1, QualitySettings.vSyncCount);
		Assert.Equal(0, QualitySettings.antiAliasing);
		// The slider at 0.5 gives an ambient light whose green is 0.15.
		Assert.Equal(0.15f, RenderSettings.ambientLight.g, 4);
		// Resolution and full screen, unlike the settings above, wait for Apply.
		Driver.Do("click Menu_Display OnResolutionChange 1280x720\ncheck Chk_FullScreen false\nclick Menu_Display OnApplyPressed");
		Assert.Contains("screen 1280x720 window", Driver.Do("show"));
		// Apply also saves the full-screen choice as 0 in the prefs and goes back to Options.
		Assert.Equal(0, PlayerPrefs.GetInt("FullScreen"));
		Assert.Equal("Message_Version Menu_Options", Screens());
	}

	[Fact]
	public void ControlsShowRebindAndRestoreKeys() {
		Driver.Start();
		string controls = Driver.Do("wait 7\nclick Menu_MainMenu OnSettingsPressed\nclick Menu_Options OnControlsPressed\nwait 0.1\nshow");
		// Each action has a primary and a secondary label.
		Assert.Contains("uplabel: W\n  up2label: UpArrow\n", controls);
		// Mouse buttons and Escape are shown as "Left Mouse" and "ESC", not as key-code names.
		Assert.Contains("attacklabel: Left Mouse\n  attack2label: Space\n", controls);
		Assert.Contains("pauselabel: ESC\n  pause2label: P\n", controls);
		Driver.Do("click Menu_Controls OnUpPressed\npress I");
		Assert.Contains("uplabel: I\n", Driver.Do("show"));

		// in a round the new key moves the player up and the old one no longer does
		Driver.Do("press Escape\npress Escape\nclick Menu_MainMenu OnPlayPressed\nclick Menu_ModeSelect OnArcadePressed\nclick Menu_ArenaSelect OnStartPressed\nwait 0.6");
		Assert.Contains("player (10,11) ", Driver.Do("press I\nwait 0.4\nshow"));
		// W is no longer bound, so the player stays on (10,11).
		Assert.Contains("player (10,11) ", Driver.Do("press W\nwait 0.4\nshow"));
		// The way back to Controls from a round goes through the pause menu's Quit; Default then
		// restores W.
		Driver.Do("press Escape\nclick Menu_Pause OnQuitPressed\nclick Menu_MainMenu OnSettingsPressed\nclick Menu_Options OnControlsPressed\nclick Menu_Controls OnDefaultPressed\nwait 0.1");
		Assert.Contains("uplabel: W\n", Driver.Do("show"));
	}

	[Fact]
	public void ParseMenuShowsNamedMenuOrMainMenu() {
		Driver.Start();
		// ParseMenu takes a menu name without the Menu_ prefix.
		Driver.Do("wait 7\nclick GameController ParseMenu Credits");
		Assert.Equal("Message_Version Menu_Credits", Screens());
		// An unknown name falls back to the main menu, with its score labels filled in.
		Driver.Do("click GameController ParseMenu NoSuchMenu");
		Assert.Equal("Menu_MainMenu Message_Version", Screens());
		Assert.Contains("lbl_Score_Story: 00000000", Driver.Do("show"));
	}
}
