/*
 * Keeps static kill and spawn counters and the player spawn point, changed through instance
 * methods so any attached component updates one shared set of values.
 */
using UnityEngine;

public class Level_Stats : MonoBehaviour {
	public static int enemiesKilled = 0;
	public static int enemiesSpawned = 0;
	public static Vector3 playerSpawnPoint = Vector3.zero;

	public void EnemyKilled()
	{
		enemiesKilled++;
	}
	
	public void EnemySpawned()
	{
		enemiesSpawned++;
	}
	
	public void EnemyUnSpawned()
	{
		// Guards against going below zero on extra unspawns.
		if(enemiesSpawned > 0)
		{
			enemiesSpawned--;
		}
	}
	
	public void SetPlayerSpawnPoint(Vector3 _spawnPoint)
	{
		playerSpawnPoint = _spawnPoint;
	}
	
	public void ResetEnemiesKilled()
	{
		enemiesKilled = 0;
	}
	
	public void ResetEnemiesSpawned()
	{
		enemiesSpawned = 0;
	}
	
	public void ResetAll()
	{
		enemiesKilled = 0;
		enemiesSpawned = 0;
		playerSpawnPoint = Vector3.zero;
	}
}
