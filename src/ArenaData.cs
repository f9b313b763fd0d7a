using UnityEngine;
using System.Collections.Generic;

// The layout of the arena in play: the tiles the player may stand on, where enemies come in and where the player starts.
public static class ArenaData {
	
	public static List<Vector2> tileList = new List<Vector2>();
	public static List<Vector2> enemySpawnPoints = new List<Vector2>();
	public static Vector3 playerSpawn = Vector3.zero;
	
	public static void ClearData(){
		tileList = new List<Vector2>();
		enemySpawnPoints = new List<Vector2>();
		playerSpawn = Vector3.zero;
	}
}
