/*
 * Plays whole rounds through the same typed commands a user gives, and sets up each case with
 * direct calls into the game. These calls are PlayerData setters for health, charge, colour and
 * power-ups, prefab instances placed as enemies or sigils, and BulletHit messages that stand for
 * hits. StartStory and StartArcade bring up the first story level or the first arena. After that,
 * positions are checked on the board's whole-number tile grid in x and z. Scores and save points
 * go through PlayerPrefs, so a test that restarts on PlayerPrefs.path sees what the earlier run
 * saved.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The play jobs, each as a user runs it: menus clicked, keys pressed, the pointer aimed, and what the game then shows.
public class PlayTests {

	/// <summary>
	/// Seven seconds end the splash screen, and Play then opens mode select.
	/// </summary>
	const string mainMenu = "wait 7\nclick Menu_MainMenu OnPlayPressed\n";

	// The first story level on screen: its pages skipped.
	static void StartStory() {
		Driver.Start();
		// The waits give the story pages and then the level time to appear before the next
		// command.
		Driver.Do(mainMenu + "click Menu_ModeSelect OnStoryPressed\nwait 0.5\nclick Menu_Illustration OnSkipPressed\nwait 1");
	}

	// The first arena on screen, its player just spawned.
	static void StartArcade() {
		Driver.Start();
		Driver.Do(mainMenu + "click Menu_ModeSelect OnArcadePressed\nclick Menu_ArenaSelect OnStartPressed\nwait 0.6");
	}

	static GameObject Player() { return GameObject.FindGameObjectWithTag("Player"); }
	/// <summary>
	/// Rounding x and z lets a player in mid-step, or a prefab placed slightly off the grid, still
	/// match its tile; height is ignored.
	/// </summary>
	static Vector2 Tile(GameObject _object) { return new Vector2(Mathf.RoundToInt(_object.transform.position.x), Mathf.RoundToInt(_object.transform.position.z)); }
	static float Distance(GameObject _a, GameObject _b) {
		Vector3 apart = _a.transform.position - _b.transform.position;
		// The distance is taken on the ground plane only, so a difference in height never counts.
		return new Vector2(apart.x, apart.z).magnitude;
	}

	// An enemy prefab put on the board and spawned as the enemies' controller spawns one.
	static GameObject Enemy(string _name, float _x, float _z) {
		// Resources.Load gives null for a name that is not a prefab, and Instantiate then throws,
		// so each kind name must match a prefab under Prefabs/Enemies.
		GameObject enemy = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Enemies/" + _name));
		enemy.transform.position = new Vector3(_x, 0.1f, _z);
		enemy.SendMessage("Spawn", 1f);
		return enemy;
	}

	// A power-up sigil laid on a tile as the sigils' controller lays one.
	static void PowerUpSigil(string _power, float _x, float _z) {
		// Every power-up sigil here is white; the prefab name carries the power.
		GameObject sigil = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Sigils/Sigil_White_" + _power));
		sigil.transform.position = new Vector3(_x, 0f, _z);
		sigil.GetComponent<Sigil_PowerUp>().SetUpSigil(CColor.White, new Vector2(_x, _z), GameObject.Find("GameController").GetComponent<Sigils_Controller>());
	}

	// The colour of the sigil on a tile, None without one.
	static CColor SigilAt(float _x, float _z) {
		// SingleOrDefault throws if two receiver sigils share a tile, so each read also checks
		// there is at most one sigil on it.
		Sigil_Receiver sigil = GameObject.FindGameObjectsWithTag("Item").Select(i => i.GetComponent<Sigil_Receiver>())
			.SingleOrDefault(s => s != null && Tile(s.gameObject).Equals(new Vector2(_x, _z)));
		return sigil == null ? CColor.None : sigil.sigilType;
	}

	/// <summary>
	/// Shots and death effects are counted by the name prefix of FX-tagged objects, such as
	/// Bullet_Blue or Die.
	/// </summary>
	static int Count(string _prefix) { return GameObject.FindGameObjectsWithTag("FX").Count(f => f.name.StartsWith(_prefix)); }

	[Fact]
	public void StoryPagesLevelExitNextStoryAndContinueToTheEnding() {
		Driver.Start();
		// The prefs file is fresh, so there is no save yet and Continue shows as disabled.
		Assert.Contains("Btn_Continue: disabled", Driver.Do(mainMenu + "show"));
		const string first = "Lbl_StoryText: Once there was a necromancer who dreamed of world domination.";
		Assert.Contains(first + "\n  IllustrationTexture: Illustration_001\n", Driver.Do("click Menu_ModeSelect OnStoryPressed\nwait 0.5\nshow"));
		// Next adds the page's next paragraph to the same text; the dump shows the break as a
		// literal backslash and n, so the assertion escapes them.
		Assert.Contains(first + "\\n\\nWhen he found a spell", Driver.Do("click Menu_Illustration OnNextPressed\nshow"));
		// Prev goes back to the first paragraph alone.
		Assert.Contains(first + "\n", Driver.Do("click Menu_Illustration OnPrevPressed\nshow"));
		string level = Driver.Do("click Menu_Illustration OnSkipPressed\nwait 1\nshow");
		Assert.Contains("state StoryMode  level 1", level);
		Assert.Contains("Message_LevelBeginning\n  lbl_Begin: Begin Level 1", level);
		Assert.Contains("\nHUD\n", level);
		// The first level puts the player on (2,0) with 55 tiles and 35 sigils, all of them blue.
		Assert.Contains("player (2,0)  tiles 55  sigils 35 (B35)", level);

		// Holding W for three seconds walks the player to the exit; after 3.5 seconds more, the
		// next level's pages show.
		string next = Driver.Do("hold W\nwait 3\nrelease W\nwait 3.5\nshow");
		Assert.Contains("level 2", next);
		Assert.Contains("Lbl_StoryText: The Necromancer fought off the first wave", next);
		Assert.Contains("IllustrationTexture: Illustration_002\n", next);
		Assert.Equal(78f, GameObject.Find("MusicProducer").GetComponent<AudioSource>().time);	// the second level's music starts at its position
		// Finishing level 1 stores SavePoint 1, which is what enables Continue.
		Assert.Equal(1, PlayerPrefs.GetInt("SavePoint"));
		// The run skips the pages, quits to the main menu through the pause menu and opens Play
		// again.
		Assert.Contains("Btn_Continue: enabled", Driver.Do("click Menu_Illustration OnSkipPressed\nwait 1\npress Escape\nclick Menu_Pause OnQuitPressed\nclick Menu_MainMenu OnPlayPressed\nshow"));
		// Continue resumes at level 2's pages, not at level 1.
		string resumed = Driver.Do("click Menu_ModeSelect OnContinuePressed\nwait 0.5\nshow");
		Assert.Contains("level 2", resumed);
		Assert.Contains("Lbl_StoryText: The Necromancer fought off the first wave", resumed);

		// A new run continued from the last level: its exit leads to the ending and the main menu.
		string path = PlayerPrefs.path;
		// SavePoint n resumes level n + 1, as SavePoint 1 resumed level 2; so 9 resumes the last
		// level, whose board has 145 tiles.
		PlayerPrefs.SetInt("SavePoint", 9);
		Driver.Start(path);
		new GameObject("Level_Database").AddComponent<Level_Database>();	// woken again, as by a second load
		Driver.Do(mainMenu + "click Menu_ModeSelect OnContinuePressed\nwait 0.5\nclick Menu_Illustration OnSkipPressed\nwait 1");
		Assert.Contains("player (2,0)  tiles 145", Driver.Do("show"));
		// Seven seconds of W cross the longer last board to its exit.
		string ending = Driver.Do("hold W\nwait 7\nrelease W\nwait 3.5\nshow");
		Assert.Contains("Lbl_StoryText: At last, the Book of Universal Unsummoning", ending);
		// The ending has two pages; skipping past the second returns to the main menu.
		Assert.Contains("Lbl_StoryText: Alone and exhausted", Driver.Do("click Menu_Illustration OnSkipPressed\nshow"));
		string menu = Driver.Do("click Menu_Illustration OnSkipPressed\nshow");
		Assert.Contains("state MainMenu", menu);
		Assert.Contains("Menu_MainMenu\n", menu);
	}

	[Fact]
	public void ArenaSelectStartRoundsAndTheNextBiggerWave() {
		Driver.Start();
		// The list holds ten arenas, and the first is The Mire.
		Assert.Contains("lbl_ArenaNumber: 1/10\n  lbl_ArenaTitle: The Mire\n  PreviewTexture: Preview_TheMire\n", Driver.Do(mainMenu + "click Menu_ModeSelect OnArcadePressed\nshow"));
		new GameObject("Arena_Database").AddComponent<Arena_Database>();	// woken again, as by a second load
		// Prev on arena 1 wraps to 10 of 10; two Next clicks from there wrap to 1 and then reach
		// 2.
		Assert.Contains("lbl_ArenaNumber: 10/10\n  lbl_ArenaTitle: Ring Of Doom\n  PreviewTexture: Preview_RingOfDoom\n", Driver.Do("click Menu_ArenaSelect OnPrevPressed\nshow"));
		Assert.Contains("lbl_ArenaNumber: 2/10\n  lbl_ArenaTitle: Graveyard\n  PreviewTexture: Preview_Graveyard\n", Driver.Do("click Menu_ArenaSelect OnNextPressed\nclick Menu_ArenaSelect OnNextPressed\nshow"));
		// Chk_Hard is checked before Start, so the round begins on the hard setting.
		string arena = Driver.Do("check Chk_Hard\nclick Menu_ArenaSelect OnStartPressed\nwait 0.6\nshow");
		Assert.Contains("state ArcadeMode  round 1", arena);
		Assert.Contains("Message_WaveBeginning\n  lbl_Begin: Begin Round 1", arena);
		// Arena 2 puts the player on (9,10) with 240 tiles and 222 sigils.
		Assert.Contains("player (9,10)  tiles 240  sigils 222 (B", arena);
		Assert.Contains(" P", arena.Split("sigils 222")[1].Split('\n')[0]);	// hard: four colours
		// The dump of this board holds exactly 16 '#' characters.
		Assert.Equal(16, arena.Count(c => c == '#'));
		Assert.Contains("enemies 0", arena);

		// killed is indexed by round number 1 or 2, so slot 0 stays unused.
		int[] killed = new int[3];
		for (int round = 1; round <= 2; round++) {
			string shown = "";
			// Each pass hits every enemy that is out with a white shot of strength 20 and then
			// waits one second; 40 passes are the limit for the round to show complete.
			for (int second = 0; second < 40 && !shown.Contains("Round " + round + " Complete!"); second++) {
				foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("NPC")) {
					Assert.Contains(Tile(enemy), ArenaData.enemySpawnPoints);	// fresh from a spawn point
					// The sum of killed gives every hit a bullet number not used before, so
					// ScoreRecorder never counts two of these kills as one shot's chain.
					enemy.SendMessage("BulletHit", new VarPackPlayerShot(CColor.White, 20, 1000 + killed.Sum()));
					killed[round]++;
				}
				shown = Driver.Do("wait 1\nshow");
			}
			Assert.Contains("Message_WaveComplete\n  lbl_Win: Round " + round + " Complete!", shown);
			// The next round's banner shows 2.5 seconds after the completion message.
			Assert.Contains("lbl_Begin: Begin Round " + (round + 1), Driver.Do("wait 2.5\nshow"));
		}
		// killed counts the BulletHit messages sent, so a larger count in round 2 means more
		// enemies came out in the second wave.
		Assert.True(killed[2] > killed[1]);
	}

	[Fact]
	public void GridMovesChargeOnSigilsAndShootMatchingEnemy() {
		StartArcade();
		// Arena 1 starts the player on (10,10).
		Assert.Equal(new Vector2(10, 10), Tile(Player()));
		CColor color = CColor.None;
		int charge = 0;
		// The charge counts how many sigils of one colour were stepped on in a row, and restarts
		// at 1 when the colour changes: colours A, B, C, C give charges 1, 1, 1, 2.
		for (int z = 11; z <= 14; z++) {
			CColor next = SigilAt(10, z);
			charge = next == color ? charge + 1 : 1;
			color = next;
			Driver.Do("press W\nwait 0.4");
			Assert.Equal(new Vector2(10, z), Tile(Player()));
			Assert.Equal((charge, color), (PlayerData.GetCharge(), PlayerData.GetColor()));
		}
		Assert.Equal(2, charge);	// the last two sigils shared a colour, the ones before did not

		// The enemy kind follows the charge colour, so the shot's colour matches its target: green
		// gives a CthuluMinion, red a DiabolicalScimitarMinion, anything else a FrozenMeleeMinion.
		GameObject target = Enemy(color == CColor.Green ? "CthuluMinion" : color == CColor.Red ? "DiabolicalScimitarMinion" : "FrozenMeleeMinion", 7, 14);
		// Aiming and then firing spends the whole charge in one shot.
		Driver.Do("aim 7 14\nwait 0.3\npress Mouse0");
		Assert.Equal(0, PlayerData.GetCharge());
		Driver.Do("wait 1.5");
		// In Unity a destroyed object compares equal to null, which is what this check relies on.
		Assert.True(target == null);	// its health of 2 taken by the charge of 2
		Assert.Equal(CColor.None, SigilAt(10, 14));	// the charging sigils are spent

		// Held keys keep stepping, and the player stops on x 12 only because of the block.
		Driver.Do("hold D\nwait 1.5\nrelease D\nwait 0.4");
		Assert.Equal(new Vector2(12, 14), Tile(Player()));	// a block stands on (13, 14)
		Driver.Do("hold W\nwait 1.5\nrelease W\nwait 0.4");
		Assert.Equal(new Vector2(12, 17), Tile(Player()));	// no tile on (12, 18)
	}

	[Fact]
	public void PowerUpSigilsAndTheBlast() {
		StartStory();
		// Health is set to 5, and the Shield sigil lies one tile right of the start (2,0).
		PlayerData.SetHealth(5);
		PowerUpSigil("Shield", 3, 0);
		Driver.Do("press D\nwait 0.4");
		// Stepping on the Shield sigil raises health by one and uses the sigil up.
		Assert.Equal(6, PlayerData.GetHealth());
		Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Item"), i => i.GetComponent<Sigil_PowerUp>() != null);

		// each shot power-up on the next tile, then a shot with a charge of 3
		(PowerUp kind, string shot, int count, string move)[] shots = {
			(PowerUp.SpreadShot, "Bullet_Blue", 5, "D"), (PowerUp.BeamShot, "Beam_Blue", 1, "W"), (PowerUp.SpiralShot, "Spiral_Blue", 1, "A") };
		// The moves D, W and A take the player to (4,0), then (4,1), then (3,1), and a power-up
		// sigil is laid on each tile first.
		float x = 3, z = 0;
		foreach (var s in shots) {
			if (s.move == "D") x++; else if (s.move == "W") z++; else x--;
			PowerUpSigil(s.kind.ToString(), x, z);
			Driver.Do("press " + s.move + "\nwait 0.4");
			Assert.Equal(s.kind, PlayerData.GetPowerUp());
			// The power-up timer starts near 40 seconds and has only just begun to run down.
			Assert.InRange(PlayerData.GetPowerUpTime(), 39f, 40f);
			// Charge and colour are set directly before each shot; with charge 3, spread makes
			// five bullets, while beam and spiral make one object each.
			PlayerData.SetCharge(3);
			PlayerData.SetColor(CColor.Blue);
			// Each shot is aimed straight up the board at (x, 9).
			Driver.Do("aim " + x + " 9\nwait 0.3\npress Mouse0\nwait 0.1");
			Assert.Equal(s.count, Count(s.shot));
			Assert.Equal(0, PlayerData.GetCharge());
		}

		// After the loop the player is on (3,1), so the axe wielder stands three tiles ahead on
		// (3,4).
		GameObject enemy = Enemy("DiabolicalAxeWielder", x, z + 3);
		float before = Distance(enemy, Player());
		Driver.Do("press Mouse1\npress Mouse0\nwait 1.5");	// a shot asked for while the blast plays does not cancel it
		// The blast takes 2 of its health of 5.
		Assert.Equal(5 - 2, enemy.GetComponent<Enemy_Basic_Controller>().health);
		// The blast also pushes the enemy more than a tile further away.
		Assert.True(Distance(enemy, Player()) > before + 1);
		// The blast empties the meter.
		Assert.Equal(0f, PlayerData.GetBlast(), 1);
		// B asks for a blast too; the meter has refilled only to between 0.05 and 0.2, so no
		// damage is done.
		Driver.Do("press B\nwait 1.5");
		Assert.Equal(5 - 2, enemy.GetComponent<Enemy_Basic_Controller>().health);	// the meter is not full again yet
		Assert.InRange(PlayerData.GetBlast(), 0.05f, 0.2f);
	}

	[Fact]
	public void EachEnemyKindChasesAttacksAndDies() {
		StartStory();
		// the melee kinds start nearer, the shooting kinds out of their range
		foreach ((string kind, int z) in new[] { ("DiabolicalScimitarMinion", 5), ("FrozenMusketeer", 10), ("FrozenGeneral", 10), ("MaskedMonster", 10), ("AstralHead", 5) }) {
			foreach (GameObject shot in GameObject.FindGameObjectsWithTag("FX").Where(f => f.name.StartsWith("Enemy"))) Object.Destroy(shot);	// still flying from the last kind
			// Health 9 works as a marker: the loop runs until the enemy first hurts the player, or
			// until 100 steps of 0.1 s (ten seconds) have passed.
			PlayerData.SetHealth(9);
			GameObject enemy = Enemy(kind, 2, z);
			float start = Distance(enemy, Player()), nearest = start;
			for (int i = 0; i < 100 && PlayerData.GetHealth() == 9; i++) {
				Driver.Do("wait 0.1");
				nearest = Mathf.Min(nearest, Distance(enemy, Player()));
			}
			// A kind that never came half a tile nearer than its start fails here, even if it did
			// damage.
			Assert.True(nearest < start - 0.5f, kind + " came no nearer");
			Assert.True(PlayerData.GetHealth() < 9, kind + " did not hurt");
			CColor color = enemy.GetComponent<Enemy_Color>().GetColor();
			if (kind == "MaskedMonster") {
				// A strength-1 hit in the MaskedMonster's current colour must change its colour.
				enemy.SendMessage("BulletHit", new VarPackPlayerShot(color, 1, 1));
				Assert.NotEqual(color, enemy.GetComponent<Enemy_Color>().GetColor());
			}
			// Each death makes exactly one FX object whose name starts with Die, and it appears as
			// soon as the hit lands.
			int effects = Count("Die");
			enemy.SendMessage("BulletHit", new VarPackPlayerShot(CColor.White, 20, 2));
			Assert.Equal(effects + 1, Count("Die"));
			Driver.Do("wait 1");
			Assert.True(enemy == null, kind + " did not die");
		}

		// one walled in on every side looks all round for a way out, and its frames run without a fault
		Enemy("FrozenGeneral", 2, 14);
		// Eight snow blocks fill the 3x3 square around (2,14), all but its centre, where the
		// general stands.
		for (int x = 1; x <= 3; x++)
			for (int z = 13; z <= 15; z++)
				if (x != 2 || z != 14) ((GameObject)Object.Instantiate(Resources.Load("Prefabs/Scenery/_Snow/Block_Snow_001"))).transform.position = new Vector3(x, 0, z);
		// Anything written to Console.Error during the three seconds is caught, and stderr is
		// restored before the assertion reads it.
		StringWriter errors = new StringWriter();
		TextWriter stderr = Console.Error;
		Console.SetError(errors);
		Driver.Do("wait 3");
		Console.SetError(stderr);
		Assert.DoesNotContain("Exception", errors.ToString());
	}

	[Fact]
	public void HudShowsHealthChargePowerUpBlastAndCountsTheScoreUp() {
		StartStory();
		string start = Driver.Do("show");
		Assert.Contains("Sprite_Charge: ChargeBack_Grey\n  Sprite_PowerUp: PowerUp_Blank\n", start);
		// A fresh level shows charge 0 in grey (128,128,128), shield 5, score 0 and a full blast
		// meter.
		Assert.Contains("Label_Charge: 0 (128,128,128)\n  Label_Shield: 5\n  Label_Score: 00000000\n  BlastCharge: 1.00\n", start);

		// One Hit takes the shield from 5 to 4, as the label shows later.
		Player().SendMessage("Hit");
		PlayerData.SetPowerUp(PowerUp.SpiralShot);
		string hud = Driver.Do("press W\nwait 0.3\npress W\nwait 0.3\npress W\nwait 0.3\npress B\nwait 2\nshow");
		Assert.Contains("Sprite_Charge: ChargeBack_Blue\n  Sprite_PowerUp: PowerUp_Spiral\n", hud);
		Assert.Contains("Label_Charge: 2 (0,86,146)\n  Label_Shield: 4\n", hud);
		Assert.Contains("BlastCharge: 0.0", hud);
		Assert.NotEqual("0.00", hud.Split("BlastCharge: ")[1].Substring(0, 4));	// refilling

		// At full charge the HUD shows the flash, and the charge label reads 15 with no colour
		// after it.
		PlayerData.SetCharge(PlayerData.fullCharge);
		Assert.Contains("Sprite_Flash: \n", Driver.Do("wait 0.1\nshow"));
		Assert.Contains("Label_Charge: 15\n", Driver.Do("show"));

		// Enemy level 1, one hit, damage 5 and bullet 1 give 10 + 5 + 10/1 = 25 points before the
		// chain and the multiplier.
		ScoreRecorder.CalculateScore(1, 1, 5, 1);
		int score = ScoreRecorder.GetScore();
		AudioSource sound = GameObject.Find("Audio_ScoreSound").GetComponent<AudioSource>();
		// A tenth of a second later the label is still counting up, so it shows more than 0 but
		// less than the total.
		int shown = int.Parse(Driver.Do("wait 0.1\nshow").Split("Label_Score: ")[1].Substring(0, 8));
		Assert.InRange(shown, 1, score - 1);
		Assert.True(sound.isPlaying && sound.loop);
		Assert.Equal("ScoreCount", sound.clip.name);
		// Three seconds later the label shows the exact total and the score sound no longer loops.
		Assert.Contains("Label_Score: " + score.ToString("D8"), Driver.Do("wait 3\nshow"));
		Assert.False(sound.loop);
	}

	[Fact]
	public void PauseResumeOptionsAndQuitToMainMenu() {
		StartStory();
		// While paused the time scale is 0, and a W press does not move the player off (2,0).
		string paused = Driver.Do("press Escape\npress W\nshow");
		Assert.Contains("timeScale 0", paused);
		Assert.Contains("Menu_Pause\n", paused);
		Assert.Equal(new Vector2(2, 0), Tile(Player()));
		string resumed = Driver.Do("click Menu_Pause OnResumePressed\nshow");
		Assert.Contains("timeScale 1", resumed);
		Assert.DoesNotContain("Menu_Pause", resumed);
		// P toggles the pause menu as Escape does, and the HUD has its own pause button.
		Assert.Contains("Menu_Pause\n", Driver.Do("press P\nshow"));
		Assert.DoesNotContain("Menu_Pause", Driver.Do("press P\nshow"));
		Assert.Contains("Menu_Pause\n", Driver.Do("click HUD OnPausePressed\nshow"));
		// Options opened from the pause menu goes back to the pause menu on Back, not to the main
		// menu.
		Assert.Contains("Menu_Options\n", Driver.Do("click Menu_Pause OnOptionsPressed\nshow"));
		Assert.Contains("Menu_Pause\n", Driver.Do("click Menu_Options OnBackPressed\nshow"));
		// Quitting sets the time scale back to 1 and removes both the player and the board.
		string menu = Driver.Do("click Menu_Pause OnQuitPressed\nwait 0.1\nshow");
		Assert.Contains("state MainMenu", menu);
		Assert.Contains("timeScale 1", menu);
		Assert.Contains("Menu_MainMenu\n", menu);
		Assert.Null(Player());
		Assert.DoesNotContain("\nboard", menu);
	}

	[Fact]
	public void LoseRetryOncePerShowingAndQuit() {
		StartArcade();
		Func<string> lose = () => {
			// Health 1 and one Hit end the round; 2.2 seconds give the lose menu time to appear.
			PlayerData.SetHealth(1);
			Player().SendMessage("Hit");
			return Driver.Do("wait 2.2\nshow");
		};
		Assert.Contains("Menu_Lose\n", lose());
		Assert.Contains("Menu_Lose\n", Driver.Do("press Escape\nshow"));	// no pause, and no way back into the round, once lost
		GUI_LoseMenu menu = GameObject.Find("Menu_Lose").GetComponent<GUI_LoseMenu>();
		// Retry is called twice in the same frame, so a doubled retry would show as two players.
		menu.OnRetryPressed();
		menu.OnRetryPressed();	// a second click before the menu goes
		string retried = Driver.Do("wait 1\nshow");
		Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
		Assert.Contains("round 1", retried);
		// Retry restarts round 1 with the full shield of 5.
		Assert.Contains("Label_Shield: 5", retried);
		Assert.DoesNotContain("Menu_Lose", retried);

		Assert.Contains("Menu_Lose\n", lose());
		string quit = Driver.Do("click Menu_Lose OnQuitPressed\nshow");
		Assert.Contains("state MainMenu", quit);
		Assert.Contains("Menu_MainMenu\n", quit);
		// Quitting from the lose menu also removes the arena's backdrop.
		Assert.Null(GameObject.Find("Backdrop_TheMire(Clone)"));
	}

	[Fact]
	public void KillsScoreAndHighScoresLastAcrossRuns() {
		StartStory();
		PlayerData.SetHealth(1);
		Player().SendMessage("Hit");
		Driver.Do("wait 2.2\nclick Menu_Lose OnRetryPressed\nwait 1");	// a retried level still scores
		// The score counts here only if the retried level is recording.
		Enemy("AstralMinion", 2, 8).SendMessage("BulletHit", new VarPackPlayerShot(CColor.White, 5, 1));
		int story = ScoreRecorder.GetScore();
		Assert.True(story > 0);
		Driver.Do("press Escape\nclick Menu_Pause OnQuitPressed\nclick Menu_MainMenu OnPlayPressed\nclick Menu_ModeSelect OnArcadePressed\nclick Menu_ArenaSelect OnStartPressed\nwait 0.6");
		// The arcade round starts its score from zero; the story score does not carry over.
		Assert.Equal(0, ScoreRecorder.GetScore());
		// The bullet numbers 2 and 3 differ, so the two kills never form a chain, and the
		// difference is the axe wielder's own points.
		Enemy("AstralMinion", 10, 12).SendMessage("BulletHit", new VarPackPlayerShot(CColor.White, 5, 2));
		int minion = ScoreRecorder.GetScore();
		Enemy("DiabolicalAxeWielder", 10, 13).SendMessage("BulletHit", new VarPackPlayerShot(CColor.White, 5, 3));
		int arcade = ScoreRecorder.GetScore();
		// By ScoreRecorder's formula of 10 times the level, plus the damage, plus 10 times the
		// level divided by the hits, a higher level adds more points.
		Assert.True(minion > 0 && arcade - minion > minion);	// a higher enemy level scores more
		Driver.Do("press Escape\nclick Menu_Pause OnQuitPressed");

		// A new run on the same prefs file shows both high scores, and round 1 as the highest
		// arcade round, all saved by the earlier run.
		Driver.Start(PlayerPrefs.path);
		string scores = Driver.Do("wait 7\nshow");
		Assert.Contains("lbl_Score_Story: " + story.ToString("D8") + "\n  lbl_Score_Arcade: " + arcade.ToString("D8") + "\n  lbl_Round_Arcade: 001\n", scores);
	}

	[Fact]
	public void AmbienceAndMusicFadeAndGuiSoundsPlay() {
		Driver.Start();
		AudioSource ambience = GameObject.Find("AmbienceProducer").GetComponent<AudioSource>();
		AudioSource music = GameObject.Find("MusicProducer").GetComponent<AudioSource>();
		// The test stops 0.3 seconds after the skip, while the level's ambience fades in and the
		// menu music fades out.
		Driver.Do(mainMenu + "click Menu_ModeSelect OnStoryPressed\nwait 0.5\nclick Menu_Illustration OnSkipPressed\nwait 0.3");
		float musicBefore = music.volume;
		Assert.Equal("LibraryNoise", ambience.clip.name);
		float ambienceBefore = ambience.volume;
		Driver.Do("wait 0.5");
		Assert.True(music.volume < musicBefore && ambience.volume > ambienceBefore);
		Driver.Do("wait 3");
		// Three more seconds stop the music completely, while the ambience keeps playing.
		Assert.False(music.isPlaying);
		Assert.True(ambience.isPlaying);

		AudioSource gui = GameObject.Find("Audio_GUIEffects").GetComponent<AudioSource>();
		// Reaching full charge plays the Flash clip on the GUI effects source.
		PlayerData.SetCharge(PlayerData.fullCharge);
		Driver.Do("wait 0.1");
		Assert.Equal("Flash", gui.clip.name);
		Assert.True(gui.isPlaying);

		// A run resumed after the last level: the ending fades the ambience out.
		string path = PlayerPrefs.path;
		// SavePoint 10 is past the last level, so Continue opens the ending.
		PlayerPrefs.SetInt("SavePoint", 10);
		Driver.Start(path);
		Driver.Do(mainMenu + "click Menu_ModeSelect OnContinuePressed\nwait 0.3");	// while the menu's ambience still fades in
		// Looked up again after the restart, because the earlier reference belongs to the previous
		// run's object.
		ambience = GameObject.Find("AmbienceProducer").GetComponent<AudioSource>();
		ambienceBefore = ambience.volume;
		Driver.Do("wait 0.3");
		Assert.True(ambience.volume < ambienceBefore);
		Driver.Do("wait 4");
		Assert.Equal(0f, ambience.volume);	// and stays faded out
	}
}
