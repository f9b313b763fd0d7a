/*
 * Static kill counter shared by every instance; ResetEnemiesKilled zeroes it.
 */
using UnityEngine;

public class Enemies_Killed : MonoBehaviour {
	
	public static int enemiesKilled = 0;

	public void EnemyKilled(){
		enemiesKilled++;
	}
	
	public void ResetEnemiesKilled(){
		enemiesKilled = 0;
	}
	
}
