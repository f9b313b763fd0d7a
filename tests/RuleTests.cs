using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, reached through the running scene's objects.
public class RuleTests {

	[Fact]
	public void ChargeAddsOnSameColourResetsOnAnotherAndStopsAtMax() {
		Driver.Start();
		PlayerData.ResetData();
		for (int i = 0; i < 3; i++) PlayerData.AddEffect(CColor.Red);
		Assert.Equal((3, CColor.Red), (PlayerData.GetCharge(), PlayerData.GetColor()));
		PlayerData.AddEffect(CColor.Blue);
		Assert.Equal((0, CColor.None), (PlayerData.GetCharge(), PlayerData.GetColor()));
		PlayerData.AddEffect(CColor.Blue);
		Assert.Equal((1, CColor.Blue), (PlayerData.GetCharge(), PlayerData.GetColor()));
		for (int i = 0; i < 40; i++) PlayerData.AddEffect(CColor.Blue);
		Assert.Equal(PlayerData.maxCharge, PlayerData.GetCharge());
		PlayerData.SetCharge(0);
		PlayerData.AddEffect(CColor.White);
		PlayerData.AddEffect(CColor.Green);
		PlayerData.AddEffect(CColor.Purple);
		Assert.Equal((3, CColor.White), (PlayerData.GetCharge(), PlayerData.GetColor()));
	}

	[Fact]
	public void SigilsRefillOnlyTheSectionsRunningLow() {
		Driver.Start();
		Sigils_Database.ClearSections();
		for (int x = 0; x < 10; x++) Sigils_Database.AddUseableTile(1, new Vector2(x, 20));
		for (int x = 0; x < 10; x++) Sigils_Database.AddUseableTile(2, new Vector2(x, 30));
		Sigils_Controller sigils = new GameObject("Sigils").AddComponent<Sigils_Controller>();
		sigils.hasPowerUps = false;
		sigils.SetColors(new List<CColor> { CColor.Red });
		sigils.FindUseableTiles();
		sigils.SetUpSigils();
		Assert.Equal(20, GameObject.FindGameObjectsWithTag("Item").Length);
		Assert.False(sigils.NeedSigilsCheck(0.4f));

		foreach (GameObject item in GameObject.FindGameObjectsWithTag("Item").Where(i => i.transform.position.z == 20).Take(5)) sigils.HighLightSigil(item.GetComponent<Sigil_Receiver>());
		Assert.Equal((5, CColor.Red), (PlayerData.GetCharge(), PlayerData.GetColor()));
		sigils.RemoveHighLightedSigils();
		Driver.Do("wait 0.04");
		Assert.Equal(15, GameObject.FindGameObjectsWithTag("Item").Length);
		Assert.True(sigils.NeedSigilsCheck(0.4f));

		sigils.AddSigilGroup();
		GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
		Assert.Equal(18, items.Select(i => i.transform.position).Distinct().Count());
		Assert.Equal(8, items.Count(i => i.transform.position.z == 20));
		Assert.False(sigils.NeedSigilsCheck(0.4f));
		Assert.True(sigils.NeedSigilsCheck(0.15f));
	}

	[Fact]
	public void GridMoverStepsOnlyOntoTilesAndNeverThroughBlocks() {
		Driver.Start();
		GameObject block = new GameObject("Block");
		block.tag = "Block";
		block.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		block.transform.position = new Vector3(2, 0, 0);
		GameObject mover = new GameObject("Mover");
		mover.AddComponent<CharacterController>();
		Motor_GridMover motor = mover.AddComponent<Motor_GridMover>();
		motor.SetUpMotor(new List<Vector2> { new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0), new Vector2(0, 1) }, Vector2.zero);

		Func<InputDir, Vector3> move = d => { motor.SetMoveDirection(d); Driver.Do("wait 1"); return mover.transform.position; };
		Assert.Equal(new Vector3(1, 0.1f, 0), move(InputDir.Right));	// stops before the block on (2, 0)
		Assert.Equal(new Vector3(1, 0.1f, 0), move(InputDir.Up));	// (1, 1) is no tile
		Assert.Equal(new Vector3(0, 0.1f, 0), move(InputDir.Left));
		Assert.Equal(new Vector3(0, 0.1f, 1), move(InputDir.Up));
	}

	[Fact]
	public void ArenaBuiltFromItsMapColours() {
		Driver.Start();
		const string map = "Bitmaps/ArenaMaps/Arenamap_Graveyard";
		ArenaData.ClearData();
		Sigils_Database.ClearSections();
		new GameObject("Builder").AddComponent<Arena_Builder>().SetUpArena(map, Ecosystem.Ruins, null, "Prefabs/Scenery/_Backdrops/Backdrop_Graveyard");

		string file = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(file, "src"))) file = Path.GetDirectoryName(file.TrimEnd('/'));
		ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(Path.Combine(file, "src/Assets/Resources", map + ".png")), ColorComponents.RedGreenBlueAlpha);
		List<Vector2> tiles = new List<Vector2>(), oneByOne = new List<Vector2>(), spawns = new List<Vector2>();
		Vector3 player = Vector3.zero;
		int blocks = 0;
		for (int x = 0; x < image.Width; x++) {
			for (int y = 0; y < image.Height; y++) {
				int at = ((image.Height - 1 - y) * image.Width + x) * 4;
				byte r = image.Data[at], b = image.Data[at + 2];
				if (r == 255 || r == 204 || r == 153 || r == 102) tiles.Add(new Vector2(x, y));
				if (r == 255) oneByOne.Add(new Vector2(x, y));
				if (r == 102) player = new Vector3(x, 0.05f, y);
				if (r == 51) spawns.Add(new Vector2(x, y));
				if (b == 51) blocks++;
			}
		}
		Assert.True(tiles.Count > 100 && spawns.Count > 1 && blocks > 0);
		Assert.Equal(tiles, ArenaData.tileList);
		Assert.Equal(oneByOne, Sigils_Database.useableSections.Single());
		Assert.Equal(spawns, ArenaData.enemySpawnPoints);
		Assert.Equal(player, ArenaData.playerSpawn);
		Assert.Equal(blocks, GameObject.FindGameObjectsWithTag("Block").Length);
	}

	[Fact]
	public void ScoreCountsOnlyWhileRecordingAndHighScoresOnlyRise() {
		Driver.Start();
		ScoreRecorder.CalculateScore(2, 1, 10, 1);
		Assert.Equal(0, ScoreRecorder.GetScore());
		ScoreRecorder.StartRecording(1, 2);
		ScoreRecorder.CalculateScore(2, 1, 10, 7);
		int one = ScoreRecorder.GetScore();
		Assert.True(one > 0);
		ScoreRecorder.CalculateScore(2, 1, 10, 7);	// the same bullet at once: a chain of two
		Assert.Equal(3 * one, ScoreRecorder.GetScore());
		ScoreRecorder.CalculateScore(2, 1, 10, 8);
		Assert.Equal(4 * one, ScoreRecorder.GetScore());
		Driver.Do("wait 1.5");
		ScoreRecorder.CalculateScore(2, 1, 10, 8);	// too late for a chain
		Assert.Equal(5 * one, ScoreRecorder.GetScore());
		ScoreRecorder.CalculateScore(2, 3, 10, 9);	// more hits taken, less bonus
		Assert.True(ScoreRecorder.GetScore() - 5 * one < one);

		ScoreRecorder.CheckStoryScore();
		ScoreRecorder.CheckArcadeScore(3);
		int best = ScoreRecorder.GetScore();
		ScoreRecorder.StopRecording();
		ScoreRecorder.CalculateScore(2, 1, 10, 10);
		Assert.Equal(best, ScoreRecorder.GetScore());
		ScoreRecorder.StartRecording(1, 2);
		ScoreRecorder.CheckStoryScore();
		ScoreRecorder.CheckArcadeScore(2);
		Assert.Equal((best, best, 3), (PlayerPrefs.GetInt("HighScore_Story"), PlayerPrefs.GetInt("HighScore_Arcade"), PlayerPrefs.GetInt("HighestRound_Arcade")));
	}

	[Fact]
	public void WavesGrowWithNumberAndDifficulty() {
		Wave_Object[] easy = Enumerable.Range(1, 30).Select(n => { Wave_Object w = new Wave_Object(); w.SetUpWave(n, Difficulty.Easy); return w; }).ToArray();
		for (int i = 1; i < easy.Length; i++) {
			Assert.Equal(i + 1, easy[i].waveNumber);
			Assert.True(easy[i].totalEnemies > easy[i - 1].totalEnemies);
			Assert.True(easy[i].totalActive >= easy[i - 1].totalActive && easy[i].totalActive <= 8);
			Assert.True(easy[i].speedMultiplier >= easy[i - 1].speedMultiplier && easy[i].speedMultiplier <= 2f);
		}
		Assert.True(easy[29].totalActive > easy[0].totalActive && easy[29].speedMultiplier > easy[0].speedMultiplier);
		Wave_Object hard = new Wave_Object();
		hard.SetUpWave(1, Difficulty.Hard);
		Assert.True(hard.totalEnemies > easy[0].totalEnemies && hard.totalActive > easy[0].totalActive && hard.speedMultiplier > easy[0].speedMultiplier);
		Assert.Equal(2, easy[0].activeColorList.Distinct().Count());
		Assert.Equal(4, hard.activeColorList.Distinct().Count());
	}

	[Fact]
	public void ArenaClearsOnceWhenAllOfTheWaveIsKilled() {
		Driver.Start();
		Driver.Do("wait 7\nclick Menu_MainMenu OnPlayPressed\nclick Menu_ModeSelect OnArcadePressed\nclick Menu_ArenaSelect OnStartPressed\nwait 2.6");
		GameObject controller = GameObject.Find("GameController");
		Assert.NotNull(controller.GetComponent<Arena_Arcade>());
		Wave_Object wave = new Wave_Object();
		wave.SetUpWave(1, Difficulty.Normal);
		for (int i = 1; i < wave.totalEnemies; i++) controller.SendMessage("EnemyKilled");
		Assert.DoesNotContain("Message_WaveComplete", Driver.Do("wait 1.5\nshow"));
		controller.SendMessage("EnemyKilled");
		Assert.Contains("Message_WaveComplete\n  lbl_Win: Round 1 Complete!", Driver.Do("wait 1.5\nshow"));
		Assert.Null(controller.GetComponent<Arena_Arcade>());
		Assert.Contains("round 2 ", Driver.Do("wait 3\nshow"));	// one clear, one next wave
	}
}
