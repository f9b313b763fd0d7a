using UnityEngine;
using System.Collections.Generic;

public class Wave_Object {
	
	public int waveNumber;
	public List<CColor> activeColorList;
	public int totalActive;
	public float speedMultiplier;
	public int totalEnemies;
	
	public void SetUpWave(int _wave, Difficulty _difficulty){
		int level = (int)_difficulty;
		
		waveNumber = _wave;
		
		// the colours follow the difficulty only: the sigils keep the colours of the first wave
		activeColorList = new List<CColor>{CColor.Blue, CColor.Red, CColor.Green, CColor.Purple}.GetRange(0, 2 + level);
		
		totalEnemies = 4 + _wave * (2 + level);
		totalActive = Mathf.Min(2 + level + _wave / 3, 8);
		speedMultiplier = Mathf.Min(0.9f + 0.1f * level + 0.05f * (_wave - 1), 2.0f);
	}
}
