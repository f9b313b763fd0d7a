/*
 * Carries one level's settings: story section, prefab path lists, audio track and position, enemy
 * tuning values, power-up flag, ecosystem, active colors and enemy counters.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level_Object {
	public bool hasStory = false;
	public int storySection = 0;
	/// <summary>
	/// Both path lists start null, so readers need them assigned first.
	/// </summary>
	public List<string> sceneryObjects;
	public List<string> metaObjects;
	public int audioTrack = 1;
	public float musicPosition = 0;
	public int colorsOfEnemies = 0;
	public int levelsOfEnemies = 0;
	public float midChance = 0;
	public float hardChance = 0;
	public float speedMultiplier = 0;
	public bool hasScenery = false;
	public bool hasPowerUps = true;
	public Ecosystem ecosystem;
	public List<CColor> ActiveColors = null;
	
	public int enemiesKilled = 0;
	public int enemiesSpawned = 0;
	public int enemiesActive = 0;
	public int totalEnemies = 1;
	public int groupSize = 1;
	public int totalActive = 1;
}
