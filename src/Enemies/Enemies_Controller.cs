/*
 * Spawns enemies for a wave. SetUpEnemies spawns the first enemy at once and turns spawning on.
 * Update then keeps spawning on a timer until enemiesSpawned reaches totalEnemies. Each spawn
 * picks a spawn point, a color from the first four active colors and a prefab tier from a dice
 * roll. It then places the enemy facing the player and sends it Spawn with the speed multiplier.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemies_Controller : MonoBehaviour {

	Enemies_Stats enemiesStats;
	List<CColor> activeColors;
	Transform enemyTarget;
	
	int enemyGroup;
	
	float enemyTimer = 1.0f;
	
	int lastSpawner;
	int currentSpawner;
	
	bool enemiesAreActive;
	
	float midChance;
	float hardChance;
	float maxChance;

	// Update is called once per frame
	void Update () {
		if(!enemiesAreActive || Time.timeScale == 0){
			return;
		}
		if(enemiesStats.enemiesSpawned < enemiesStats.totalEnemies){
			UpdateEnemies();			
		}
	
	}
	
	public void SetUpEnemies(Enemies_Stats _stats, float _midChance, float _hardChance){
		enemiesStats = _stats;
		activeColors = enemiesStats.ActiveColors;
		if(GameObject.FindGameObjectWithTag("Player") != null){
		enemyTarget = GameObject.FindGameObjectWithTag("Player").transform ;
		}
		
		midChance = _midChance;
		hardChance = _hardChance;
		
		SpawnEnemy();
		enemiesAreActive = true;
	}
	
	void UpdateEnemies(){
		// The next gap is chosen just before each spawn. With maxActive 3 the gaps run 1.0
		// (initial), short, short, 4–5 s, short, short, 4–5 s, and so on.
		if(enemyTimer < 0){
			if(enemyGroup < enemiesStats.maxActive){
				enemyTimer = Random.Range(1.0f,1.5f);
			} else {
				enemyTimer = Random.Range(4.0f, 5.0f);
				enemyGroup = 0;
			}
			SpawnEnemy();
		} else {
		enemyTimer -= Time.deltaTime;
		}
	}
	
	void SpawnEnemy(){
		enemiesStats.enemiesSpawned ++;
		enemyGroup ++;
		
		
		// With more than one point, rerolls until the index differs from the last one; lastSpawner
		// starts at 0, so the first spawn also avoids index 0. With a single point the index stays
		// unchanged.
		if(ArenaData.enemySpawnPoints.Count > 1){
			do {
				currentSpawner = Random.Range(0, ArenaData.enemySpawnPoints.Count);
				} while (currentSpawner == lastSpawner);
				
		}
		lastSpawner = currentSpawner;
		
		int colorIndex;
		// Only the first four entries of activeColors can be picked.
		if(activeColors.Count < 4){
			colorIndex = Random.Range(0, activeColors.Count);
		}else{
			colorIndex = Random.Range(0,4);
		}
		CColor thisEnemyColor = activeColors[colorIndex];
		
		GameObject thisEnemy;
		
		if(thisEnemyColor == CColor.Red){
			thisEnemy = (GameObject) Instantiate(Resources.Load(SpawnRed()));
			
		} else if(thisEnemyColor == CColor.Green){
			thisEnemy = (GameObject) Instantiate(Resources.Load(SpawnGreen()));
			
		} else if(thisEnemyColor == CColor.Blue){
			thisEnemy = (GameObject) Instantiate(Resources.Load(SpawnBlue()));
			
		} else if(thisEnemyColor == CColor.Purple){
			thisEnemy = (GameObject) Instantiate(Resources.Load(SpawnPurple()));
		} else {
			
		Debug.LogError("No Enemy for that Color!!!!!!!!!!!!");
			thisEnemy = new GameObject();
			thisEnemy.name = "ErrorInEnemySpawning";
		}	
		// Spawn points store ground x and z in their x and y fields; the height is fixed at 0.1.
		thisEnemy.transform.position = new Vector3(ArenaData.enemySpawnPoints[currentSpawner].x, 0.1f, ArenaData.enemySpawnPoints[currentSpawner].y);
		
		Vector3 targetDirection;
		// Falls back to the arena's player spawn when no Player-tagged object existed at setup.
		if(enemyTarget != null){
			targetDirection = enemyTarget.transform.position - thisEnemy.transform.position;
		}else {
			targetDirection = ArenaData.playerSpawn - thisEnemy.transform.position;
		}
	
		// Rotate enemy player to face destination
		thisEnemy.transform.rotation = Quaternion.LookRotation(targetDirection);
		
		// The enemy's Spawn handler applies the speed multiplier and starts its activation delay.
		thisEnemy.SendMessage("Spawn", enemiesStats.speedMultiplier);
		
		
		 GameObject spawnParticleEffect = (GameObject)Instantiate(Resources.Load("Prefabs/FX/Spawn" + thisEnemyColor.ToString()));			
		spawnParticleEffect.transform.position = new Vector3(ArenaData.enemySpawnPoints[currentSpawner].x, 0.1f, ArenaData.enemySpawnPoints[currentSpawner].y);
		
	}
	
	string SpawnRed(){
		// Thresholds are tested from hardest up: with hardChance 0.2 and midChance 0.5, a roll of
		// 0.1 gives the hard enemy, 0.3 the mid one and 0.7 the minion.
		float diceRoll = Random.value;
		if(diceRoll < maxChance){
			return "Prefabs/Enemies/MaskedMonster";
		} else if(diceRoll < hardChance){
			return "Prefabs/Enemies/DiabolicalDualWielder";
		} else if(diceRoll < midChance){
			return "Prefabs/Enemies/DiabolicalAxeWielder";
		} else {
			return "Prefabs/Enemies/DiabolicalScimitarMinion";
		}
	}
	
	string SpawnBlue(){
		float diceRoll = Random.value;
		if(diceRoll < maxChance){
			return "Prefabs/Enemies/MaskedMonster";
		} else if(diceRoll < hardChance){
			return "Prefabs/Enemies/FrozenGeneral";
		} else if(diceRoll < midChance){
			return "Prefabs/Enemies/FrozenMusketeer";
		} else {
			return "Prefabs/Enemies/FrozenMeleeMinion";
		}
	}
	
	string SpawnGreen(){
		float diceRoll = Random.value;
		if(diceRoll < maxChance){
			return "Prefabs/Enemies/MaskedMonster";
		} else if(diceRoll < hardChance){
			return "Prefabs/Enemies/CthuluBeast";
		} else if(diceRoll < midChance){
			return "Prefabs/Enemies/CthuluFreak";
		} else {
			return "Prefabs/Enemies/CthuluMinion";
		}
	
	}
	
	string SpawnPurple(){
		float diceRoll = Random.value;
		if(diceRoll < maxChance){
			return "Prefabs/Enemies/MaskedMonster";
		} else if(diceRoll < hardChance){
			return "Prefabs/Enemies/AstralPriest";
		} else if(diceRoll < midChance){
			return "Prefabs/Enemies/AstralHead";
		} else {
			return "Prefabs/Enemies/AstralMinion";
		}	
	}
	
	public void EnemyKilled(){
		enemiesStats.enemiesKilled ++;
	}
	
	public void SetActivity(bool _areActive){
		enemiesAreActive = _areActive;
	}
}
