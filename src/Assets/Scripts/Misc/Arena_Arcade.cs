using UnityEngine;
using System.Collections.Generic;

public class Arena_Arcade : MonoBehaviour {
	
	public GameObject[] exitMessage;
	public List<Vector3> spawnPoints;
	public float midChance;
	public float hardChance;
	
	private Enemies_Stats enemiesStats;
	private Enemies_Controller enemiesController;
	private bool isActivated = false;
	
	public void StartArena(Enemies_Stats _stats){
		enemiesStats = _stats;
		// The arena's chances go into the shared stats and are also passed to the new controller.
		enemiesStats.midChance = midChance;
		enemiesStats.hardChance = hardChance;
		
		// on this object the controller also hears EnemyKilled and counts the wave's kills in its stats
		enemiesController = gameObject.AddComponent<Enemies_Controller>();
		enemiesController.SetUpEnemies(enemiesStats, midChance, hardChance);
		
		isActivated = true;
	}
	
	void Update(){
		if(!isActivated){
			return;
		}
		
		// Once the wave is cleared, isActivated is turned off, so ArenaClear is sent only once per
		// StartArena.
		if(enemiesStats.enemiesKilled >= enemiesStats.totalEnemies){
			isActivated = false;
			foreach(GameObject currentObject in exitMessage){
				currentObject.SendMessage("ArenaClear");
			}
		}
	}
	
	void OnDestroy(){
		// no more spawning once the wave is over or the arena is cleared
		Destroy(enemiesController);
	}
}
