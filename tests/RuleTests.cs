/*
 * Tests drive the running game's static holders (PlayerData, Sigils_Database, ScoreRecorder) and
 * scene components, checking charge, sigil refills, scoring and high scores, wave scaling and
 * arena completion. Most start the scene with Driver.Start; the wave test builds Wave_Object
 * values directly. Driver.Do runs scripted lines such as wait, click and show, and its returned
 * text is searched for labels.
 */
using System.Collections.Generic;
using System.Linq;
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
		// A different colour empties the charge to 0 and None instead of starting a Blue charge;
		// only the next Blue gives 1.
		PlayerData.AddEffect(CColor.Blue);
		Assert.Equal((0, CColor.None), (PlayerData.GetCharge(), PlayerData.GetColor()));
		PlayerData.AddEffect(CColor.Blue);
		Assert.Equal((1, CColor.Blue), (PlayerData.GetCharge(), PlayerData.GetColor()));
		// Forty more Blues overshoot the cap, so the charge stays pinned at maxCharge.
		for (int i = 0; i < 40; i++) PlayerData.AddEffect(CColor.Blue);
		Assert.Equal(PlayerData.maxCharge, PlayerData.GetCharge());
		PlayerData.SetCharge(0);
		// White, then Green, then Purple ends at 3 in White, so Green and Purple add to a White
		// charge rather than resetting it as Blue reset Red.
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
		// Sections 1 and 2 hold ten tiles each, at z 20 and 30; section 3 holds two, at z 40.
		for (int x = 0; x < 2; x++) Sigils_Database.AddUseableTile(3, new Vector2(x, 40));	// a section too small for a group of three
		Sigils_Controller sigils = new GameObject("Sigils").AddComponent<Sigils_Controller>();
		sigils.hasPowerUps = false;
		sigils.SetColors(new List<CColor> { CColor.Red });
		sigils.FindUseableTiles();
		sigils.SetUpSigils();
		// 10 + 10 + 2 = 22, so every useable tile gets a sigil, including the small section.
		Assert.Equal(22, GameObject.FindGameObjectsWithTag("Item").Length);
		Assert.False(sigils.NeedSigilsCheck(0.4f));

		GameObject[] laid = GameObject.FindGameObjectsWithTag("Item");
		// Five sigils at z 20 plus both at z 40 make seven highlights, and each adds one Red
		// charge.
		foreach (GameObject item in laid.Where(i => i.transform.position.z == 20).Take(5).Concat(laid.Where(i => i.transform.position.z == 40))) sigils.HighLightSigil(item.GetComponent<Sigil_Receiver>());
		Assert.Equal((7, CColor.Red), (PlayerData.GetCharge(), PlayerData.GetColor()));
		sigils.RemoveHighLightedSigils();
		Driver.Do("wait 0.04");
		// The wait lets removal finish: 22 - 7 = 15.
		Assert.Equal(15, GameObject.FindGameObjectsWithTag("Item").Length);
		Assert.True(sigils.NeedSigilsCheck(0.4f));

		// One call refills z 20 from 5 to 8 with a group of three and z 40 from 0 to 2, leaving z
		// 30 at 10, for 20 distinct positions.
		sigils.AddSigilGroup();
		GameObject[] items = GameObject.FindGameObjectsWithTag("Item");
		Assert.Equal(20, items.Select(i => i.transform.position).Distinct().Count());
		Assert.Equal(8, items.Count(i => i.transform.position.z == 20));
		Assert.Equal(2, items.Count(i => i.transform.position.z == 40));
		// The same layout gives opposite answers for 0.4 and 0.15, so the threshold argument
		// decides the result.
		Assert.False(sigils.NeedSigilsCheck(0.4f));
		Assert.True(sigils.NeedSigilsCheck(0.15f));
	}

	[Fact]
	public void ScoreCountsOnlyWhileRecordingAndHighScoresOnlyRise() {
		Driver.Start();
		// Before StartRecording, hits add nothing.
		ScoreRecorder.CalculateScore(2, 1, 10, 1);
		Assert.Equal(0, ScoreRecorder.GetScore());
		ScoreRecorder.StartRecording(1, 2);
		ScoreRecorder.CalculateScore(2, 1, 10, 7);
		int one = ScoreRecorder.GetScore();
		Assert.True(one > 0);
		// Chained, the second hit adds 2 × one, so the total is 3 × one.
		ScoreRecorder.CalculateScore(2, 1, 10, 7);	// the same bullet at once: a chain of two
		Assert.Equal(3 * one, ScoreRecorder.GetScore());
		// A new bullet id adds a single one: 3 + 1 = 4.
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
		// After StopRecording, the score stays frozen at best.
		Assert.Equal(best, ScoreRecorder.GetScore());
		ScoreRecorder.StartRecording(1, 2);
		ScoreRecorder.CheckStoryScore();
		ScoreRecorder.CheckArcadeScore(2);
		// A later check with round 2 leaves both stored scores at best and the stored round at 3.
		Assert.Equal((best, best, 3), (PlayerPrefs.GetInt("HighScore_Story"), PlayerPrefs.GetInt("HighScore_Arcade"), PlayerPrefs.GetInt("HighestRound_Arcade")));
	}

	[Fact]
	public void WavesGrowWithNumberAndDifficulty() {
		// Builds Easy waves 1 to 30, so easy[i] is wave i + 1.
		Wave_Object[] easy = Enumerable.Range(1, 30).Select(n => { Wave_Object w = new Wave_Object(); w.SetUpWave(n, Difficulty.Easy); return w; }).ToArray();
		for (int i = 1; i < easy.Length; i++) {
			Assert.Equal(i + 1, easy[i].waveNumber);
			Assert.True(easy[i].totalEnemies > easy[i - 1].totalEnemies);
			// Active count never falls and never passes 8; speed never falls and never passes 2.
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
		// Waits for the menu, then clicks through to the arcade arena.
		Driver.Do("wait 7\nclick Menu_MainMenu OnPlayPressed\nclick Menu_ModeSelect OnArcadePressed\nclick Menu_ArenaSelect OnStartPressed\nwait 2.6");
		GameObject controller = GameObject.Find("GameController");
		Assert.NotNull(controller.GetComponent<Arena_Arcade>());
		Wave_Object wave = new Wave_Object();
		wave.SetUpWave(1, Difficulty.Normal);
		// The wave is built only to read its enemy count; one kill is held back.
		for (int i = 1; i < wave.totalEnemies; i++) controller.SendMessage("EnemyKilled");
		Assert.DoesNotContain("Message_WaveComplete", Driver.Do("wait 1.5\nshow"));
		controller.SendMessage("EnemyKilled");
		Assert.Contains("Message_WaveComplete\n  lbl_Win: Round 1 Complete!", Driver.Do("wait 1.5\nshow"));
		// Clearing removes the Arena_Arcade component.
		Assert.Null(controller.GetComponent<Arena_Arcade>());
		Assert.Contains("round 2 ", Driver.Do("wait 3\nshow"));	// one clear, one next wave
	}
}
