/*
 * Holds the current arena's tiles, enemy spawn points and player spawn in static fields, which
 * ClearData resets to empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaData {
	
	public static List<Vector2> tileList = new List<Vector2>();
	public static List<Vector2> enemySpawnPoints = new List<Vector2>();
	public static Vector3 playerSpawn = Vector3.zero;
	
	public static void ClearData(){
		tileList = new List<Vector2>();
		enemySpawnPoints = new List<Vector2>();
		playerSpawn = Vector3.zero;
	}
}
