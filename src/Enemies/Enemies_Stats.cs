/*
 * Plain wave settings; Enemies_Controller increments enemiesSpawned and stops spawning once it
 * reaches totalEnemies.
 */
using UnityEngine;
using System.Collections.Generic; 

public class Enemies_Stats {

	public List<CColor> ActiveColors;
	
	public int totalEnemies = 1;
	public int enemiesKilled;
	public int enemiesSpawned;
	public int maxActive = 1;
	
	public float midChance;
	public float hardChance;
	public float speedMultiplier = 1.0f;

}
