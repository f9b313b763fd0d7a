/*
 * Runs one arcade session on the object that holds this component. StartPlay adds and sets up the
 * arena and sigil components, places the camera, starts score recording and then starts the
 * player, enemy and sigil timers as coroutines. Each wave's enemy settings are copied from a new
 * Wave_Object into an Enemies_Stats, and enemy spawning goes to an Arena_Arcade component that is
 * added per wave and destroyed when the wave ends. ArenaClear leads through a wave-complete screen
 * to the next wave, and zero health leads to Lose. After a loss, ResetArena replays from wave 1 in
 * the same arena, while EndPlaythrough tears everything down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Arcade_Playthrough : MonoBehaviour {
    private GUI_Controller	guiController;
    private GameObject 		mainCamera;
    private Camera_LensCover	lensCover;
    private Sigils_Controller	sigilsController;
    private Player_Controller	playerController;
    private Arena_Builder	arenaBuilder;
    
    /// <summary>
    /// Bird's-eye framing shows the arena before the player spawns; WaitToStartPlayer switches to
    /// the closer player-follow values.
    /// </summary>
    private float		birdsEyeDistance = 55.0f;
    private float		birdsEyeAngle = 88.0f;
    private float		playerCameraDistance = 22.0f;
    private float		playerCameraAngle = 64.0f;
    
    private int			currentArena;
    private Wave_Object		currentWave;
    private Enemies_Stats	enemiesStats;
    private bool		waveComplete;
    public int			waveNumber = 1;
    /// <summary>
    /// Set by Update so that Lose runs only once per defeat; it also blocks pausing and wave
    /// completion until ResetArena clears it.
    /// </summary>
    private bool		hasLost = false;
    private Difficulty		currentDifficulty = Difficulty.Normal;
    
    /// <summary>
    /// Needs a GUI_Controller on the same object and scene objects named "Main Camera" and
    /// "Camera_Cover"; they are looked up once here and kept for the whole session.
    /// </summary>
    private void Awake(){
	guiController = transform.GetComponent<GUI_Controller>();

	mainCamera = GameObject.Find("Main Camera");
		
	lensCover = GameObject.Find("Camera_Cover").GetComponent<Camera_LensCover>();
    }
    
    private void Update() {
	if(PlayerData.GetHealth() <= 0 && !hasLost) {
	    hasLost = true;
	    Lose();
	}
        
        // Pause toggles only when timeScale is exactly 1 or 0, so at any other time scale the
        // button does nothing.
        if(cInput.GetButtonUp("Pause") && !hasLost) {
            if(Time.timeScale == 1.0f) {
                Pause();
            }
		else if(Time.timeScale == 0.0f) {
                UnPause();
            }
        }
    }

    /// <summary>
    /// The hasLost guard stops a wave that clears after defeat from moving on to the wave-complete
    /// screen and the next wave.
    /// </summary>
    public void ArenaClear() {
        if(!hasLost) {
            waveComplete = true;
            StartCoroutine(WaitToShowWaveDone(1.0f));
        }
    }
    
    /// <summary>
    /// _arena indexes Arena_Database.ArenaList. The sigils controller is passed to SetUpArena
    /// before its usable tiles are searched and its sigils placed.
    /// </summary>
    public void StartPlay(int _arena, int _wave, Difficulty _difficulty) {
        Resources.UnloadUnusedAssets();
        
	currentArena = _arena;
	waveNumber = _wave;
	currentDifficulty = _difficulty;
	Debug.Log("currentDifficulty: " + _difficulty);
	// The same wave-to-stats copy appears in ResetArena and WaitToBeginNextWave, so a new wave
	// setting must be copied in all three places.
	currentWave = new Wave_Object();
	currentWave.SetUpWave(waveNumber, currentDifficulty);
	enemiesStats = new Enemies_Stats();
	enemiesStats.ActiveColors = currentWave.activeColorList;
	enemiesStats.maxActive = currentWave.totalActive;
	enemiesStats.speedMultiplier = currentWave.speedMultiplier;
	enemiesStats.totalEnemies = currentWave.totalEnemies;
	
	sigilsController = gameObject.AddComponent<Sigils_Controller>();
	sigilsController.hasPowerUps = true;
        
        Arena_Object arenaObject = Arena_Database.ArenaList[currentArena];
        
	arenaBuilder = gameObject.AddComponent<Arena_Builder>();
	arenaBuilder.SetUpArena(arenaObject.bitmap, arenaObject.ecosystem, sigilsController, arenaObject.scenery);
	
	GameObject.Find("AmbienceProducer").SendMessage("PlayTrack", arenaObject.audioTrack);
	sigilsController.FindUseableTiles();
	sigilsController.SetColors(currentWave.activeColorList);
	sigilsController.SetUpSigils();
        
        mainCamera.GetComponent<Camera_FixedFollow>().SetYAngle(birdsEyeAngle);
        mainCamera.GetComponent<Camera_FixedFollow>().JumpToLookAtPoint(ArenaData.playerSpawn, birdsEyeDistance);
	
	PlayerData.ResetData();
        
        ScoreRecorder.StartRecording(waveNumber, enemiesStats.ActiveColors.Count);
	
	// Play may begin from a paused state. The WaitForSeconds timers below run on scaled time and
	// would never finish at a time scale of 0.
	Time.timeScale = 1.0f;
	
        GameObject.Find("MusicProducer").SendMessage("FadeOut");
	
        // Started by name so that WaitToShowLose can stop it, because StopCoroutine(string) only
        // stops coroutines started by name. The player appears at 0.5 s, before enemies at 2.0 s,
        // and sigils are first checked at 5 s.
        StartCoroutine("WaitToCheckSigils", 5.0f);
        StartCoroutine(WaitToStartPlayer(0.5f));
        StartCoroutine(WaitToStartEnemies(2.0f));
    }
    
    /// <summary>
    /// Removes every NPC- and FX-tagged object, the current Arena_Arcade and the player, and sets
    /// the charge to zero. Arena tiles and sigils are left in place, so the same arena can be
    /// replayed.
    /// </summary>
    public void ClearArena() {
        GameObject[] enemyArray = GameObject.FindGameObjectsWithTag("NPC");
        foreach(GameObject currentEnemy in enemyArray) {
            Destroy(currentEnemy);
        }
        
        Destroy(gameObject.GetComponent<Arena_Arcade>());
        
        GameObject[] fxArray = GameObject.FindGameObjectsWithTag("FX");
        foreach(GameObject currentFX in fxArray) {
            Destroy(currentFX);
        }
        
        PlayerData.SetCharge(0);
        
        Destroy(GameObject.FindGameObjectWithTag("Player"));
        
        Resources.UnloadUnusedAssets();
    }
    
    /// <summary>
    /// The score is checked before recording stops, and sigils are removed before the arena is
    /// destroyed. The components added by StartPlay are destroyed last, so a later StartPlay adds
    /// fresh ones.
    /// </summary>
    public void EndPlaythrough() {
        CheckScore();
        
        ScoreRecorder.StopRecording();	

        sigilsController.RemoveAllSigils();
        arenaBuilder.DestroyArena();
        
        ClearArena();
        
        Destroy(transform.GetComponent<Sigils_Controller>());
        Destroy(transform.GetComponent<Arena_Arcade>());
        Destroy(transform.GetComponent<Arena_Builder>());
        
        Resources.UnloadUnusedAssets();
    }
    
    private void CheckScore() {
        ScoreRecorder.CheckArcadeScore(waveNumber);
    }
    
    /// <summary>
    /// Records the score right away and disables the player. The arena is cleared only 2 s later,
    /// in WaitToShowLose.
    /// </summary>
    private void Lose() {
         CheckScore();
               
        if(playerController != null) {
            playerController.SetPlayability(false);
        }
	
        lensCover.SetDepth(1);
        lensCover.FadeOut(0.7f);
	
	StartCoroutine(WaitToShowLose(2.0f));
    }
    
    /// <summary>
    /// Restarts at wave 1 with the current difficulty without rebuilding the arena: sigils are
    /// reset, the score run is closed and reopened, and WaitToStartPlayer spawns a new player.
    /// hasLost is cleared before the timers start so that Update can detect the next defeat.
    /// </summary>
    public void ResetArena() {
        guiController.HideAllMenus();
        lensCover.CutToBlack();
	
        mainCamera.GetComponent<Camera_FixedFollow>().SetYAngle(birdsEyeAngle);
        mainCamera.GetComponent<Camera_FixedFollow>().JumpToLookAtPoint(ArenaData.playerSpawn, birdsEyeDistance);
        
        Time.timeScale = 1.0f; 
	
        CheckScore();
        ScoreRecorder.StopRecording();
        
        sigilsController.ResetAllSigils();
        
        PlayerData.ResetData();
	
	waveNumber = 1;
	currentWave = new Wave_Object();
	currentWave.SetUpWave(waveNumber, currentDifficulty);
	enemiesStats = new Enemies_Stats();
	enemiesStats.ActiveColors = currentWave.activeColorList;
	enemiesStats.maxActive = currentWave.totalActive;
	enemiesStats.speedMultiplier = currentWave.speedMultiplier;
	enemiesStats.totalEnemies = currentWave.totalEnemies;
	
	hasLost = false;
        
        ScoreRecorder.StartRecording(waveNumber, enemiesStats.ActiveColors.Count);
    
        StartCoroutine("WaitToCheckSigils", 5.0f);
        StartCoroutine(WaitToStartPlayer(0.5f));
	StartCoroutine(WaitToStartEnemies(2.0f));
    }
    
    
    /// <summary>
    /// Frees unused assets, then freezes scaled time, which also suspends every pending wave and
    /// sigil timer.
    /// </summary>
    public void Pause() {
        Resources.UnloadUnusedAssets();
        
	guiController.ShowMenu(GameMenus.Pause);    
	Time.timeScale = 0.0f;
    }
    
    public void UnPause() {
        guiController.HideAllMenus();
	Time.timeScale = 1.0f;
    }
    
    public void SetDifficulty(Difficulty _difficulty) {
        currentDifficulty = _difficulty;
    }
    
    /// <summary>
    /// Runs 1 s after ArenaClear. It removes the finished wave's Arena_Arcade, shows the
    /// wave-complete menu and schedules the next wave 2.5 s later.
    /// </summary>
    IEnumerator WaitToShowWaveDone(float _time) {
        yield return new WaitForSeconds(_time);
        
        Destroy(gameObject.GetComponent<Arena_Arcade>());
        
        guiController.ShowMenu(GameMenus.WaveComplete);
        StartCoroutine(WaitToBeginNextWave(2.5f));
    }
    
    /// <summary>
    /// The score is checked with the finished wave's number before waveNumber goes up, so clearing
    /// wave 3 records wave 3 and then sets up wave 4. Enemies start 4 s after the wave-begin menu.
    /// </summary>
    IEnumerator WaitToBeginNextWave(float _time) {
	yield return new WaitForSeconds(_time);
	
	CheckScore();
	
	waveNumber++;
	
	waveComplete = false;
	
	currentWave = new Wave_Object();
	currentWave.SetUpWave(waveNumber, currentDifficulty);
	enemiesStats = new Enemies_Stats();
	enemiesStats.ActiveColors = currentWave.activeColorList;
	enemiesStats.maxActive = currentWave.totalActive;
	enemiesStats.speedMultiplier = currentWave.speedMultiplier;
	enemiesStats.totalEnemies = currentWave.totalEnemies;
        
        guiController.ShowMenu(GameMenus.WaveBegin);
	StartCoroutine(WaitToStartEnemies(4.0f));
    }
    
    IEnumerator WaitToStartPlayer(float _time) {
        yield return new WaitForSeconds(_time);
	
	GameObject newPlayer = (GameObject)Instantiate(Resources.Load("Prefabs/Player"));
	newPlayer.transform.position = ArenaData.playerSpawn;
	// The spawn position is truncated to integer grid coordinates for the motor; for example, a
	// spawn at (3.0, 0, 7.0) gives tile (3, 7).
	newPlayer.GetComponent<Motor_GridMover>().SetUpMotor(ArenaData.tileList, new Vector2((int)ArenaData.playerSpawn.x, (int)ArenaData.playerSpawn.z));
	playerController = newPlayer.GetComponent<Player_Controller>();
	playerController.SetPlayability(true);
	
        // Switches from the bird's-eye values (55 units, 88°) to following the player at 22 units
        // and 64°.
        mainCamera.GetComponent<Camera_FixedFollow>().SetYAngle(playerCameraAngle);
	mainCamera.GetComponent<Camera_FixedFollow>().SetLookAtTarget(newPlayer.transform, playerCameraDistance);
        
        lensCover.FadeIn(0.5f);
        guiController.ShowMenu(GameMenus.WaveBegin);
	guiController.ShowHUD();
    }
    
    IEnumerator WaitToStartEnemies(float _time) {
        yield return new WaitForSeconds(_time);
	
	float midChance = 0.0f;
	float hardChance = 0.0f;
	
	// This local shadows the field and reads the number stored in currentWave instead.
	int waveNumber = currentWave.waveNumber;
	if(waveNumber < 3) {
	    midChance = 0.0f;
	    hardChance = 0.0f;
	}
	else if(waveNumber < 6) {
	    // For waves 3 to 5 only mid enemies are possible; for example, wave 4 gives 0.1 + 0.08 =
	    // 0.18.
	    midChance = 0.1f + (0.02f * waveNumber);
	    hardChance = 0.0f;
	}
	else {
	    // For example, wave 10 gives mid 0.4 and hard 0.2. The hard cap of 0.35 is reached at
	    // about wave 20 and the mid cap of 0.7 at about wave 25.
	    midChance = 0.2f + (0.02f * waveNumber);
	    hardChance = 0.05f + (0.015f * waveNumber);
	    
	    if(midChance > 0.7f) {
		midChance = 0.7f;
	    }
	    
	    if(hardChance > 0.35f) {
		hardChance = 0.35f;
	    }
	}
	
	Arena_Arcade tempArena = gameObject.AddComponent<Arena_Arcade>();
        // exitMessage points back at this object. Each spawn point's XZ pair becomes a position at
        // height 0.1.
        tempArena.exitMessage = new GameObject[]{gameObject};
	tempArena.spawnPoints = new List<Vector3>();
	foreach(Vector2 spawner in ArenaData.enemySpawnPoints) {
	    tempArena.spawnPoints.Add(new Vector3(spawner.x, 0.1f, spawner.y));
	}
	tempArena.midChance = midChance;
	tempArena.hardChance = hardChance;
	tempArena.StartArena(enemiesStats);
    }
    
    /// <summary>
    /// Stops both sigil timers by name before clearing the arena, so no new sigil groups appear
    /// behind the lose menu.
    /// </summary>
    IEnumerator WaitToShowLose(float _time) {
        yield return new WaitForSeconds(_time);
        
        StopCoroutine("WaitToCheckSigils");
        StopCoroutine("WaitToAddSigils");
	
        ClearArena();
	
        guiController.ShowMenu(GameMenus.Lose);
    }
    
    /// <summary>
    /// Checks every 5 s. When NeedSigilsCheck(0.4f) is true, it adds a group and hands over to
    /// WaitToAddSigils.
    /// </summary>
    IEnumerator WaitToCheckSigils(float _time) {
        yield return new WaitForSeconds(_time);
        
        if(sigilsController.NeedSigilsCheck(0.4f)) {
            sigilsController.AddSigilGroup();
            StartCoroutine("WaitToAddSigils", 0.2f);
        }
        else {
            StartCoroutine("WaitToCheckSigils", 5.0f);
        }
    }
    
    /// <summary>
    /// Keeps adding a group every 0.2 s while NeedSigilsCheck(0.15f) is true, then waits 10 s
    /// before the next regular check.
    /// </summary>
    IEnumerator WaitToAddSigils(float _time) {
        yield return new WaitForSeconds(_time);
        
        if(sigilsController.NeedSigilsCheck(0.15f)) {
            sigilsController.AddSigilGroup();
            StartCoroutine("WaitToAddSigils", 0.2f);
        }
        else {
            StartCoroutine("WaitToCheckSigils", 10.0f);
        }
    }
}
