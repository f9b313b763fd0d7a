/*
 * Runs story mode as a component on the game controller. It routes a level number to a story
 * screen or to building the level, spawns the player, feeds sigil groups on a timer, and handles
 * pause, losing, winning and restarting. Building happens in steps: StartPlay, then
 * ContinueStartingPlay shows the loading menu, and 0.1 s later ContinueStartingMore instantiates
 * the level and starts the player and sigil coroutines. A win runs a chain of timed coroutines
 * that tears the arena down and calls StartPlay with the next number, while a loss freezes time
 * and shows the lose menu. The flags isShowingStory, hasLost and isReset decide which of these
 * paths run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Story_Playthrough : MonoBehaviour {

	private GUI_Controller guiController;
	private GameObject mainCamera;
	private Camera_LensCover lensCover;
	private Sigils_Controller sigilsController;
	private Player_Controller playerController;
	
	public int levelNumber;
	private Level_Object currentLevel;
	private Enemies_Stats enemiesStats;
	
	private bool isLevelComplete;
	private bool hasLost;
	private bool isShowingStory;
	private bool isReset;
	
	private float	birdsEyeDistance = 55f;
	private float	birdsEyeAngle = 88f;
	
	private float	playerCameraDistance = 22f;
	private float	playerCameraAngle = 64f;
	
	private float	closeUpDistance = 8f;
	private float	closeUpAngle = 45f;
	
//-------------------------------------------------------------------------------------	
#region INITIALIZATION

	void Awake () 
	{
		guiController = gameObject.transform.GetComponent<GUI_Controller>();
		
		mainCamera = GameObject.Find("Main Camera");
		lensCover = GameObject.Find("Camera_Cover").GetComponent<Camera_LensCover>();

		// Awake runs once, when the component is added; ResetArena restarts recording itself
		// because Awake does not run again.
		ScoreRecorder.StartRecording(0, 3);
	}
	
#endregion
//-------------------------------------------------------------------------------------	
#region GAME LOOP

	void Update () 
	{
		// Do not update following checks when story is being shown:
		if(isShowingStory) 
			return;
		
		
		// Check if player has hit Game Over:
		if (PlayerData.GetHealth() <= 0 && !hasLost)
		{
			// hasLost makes Lose run once per life; WaitToStartPlayer clears it for the next
			// spawn.
			hasLost = true;
			
			Lose();
		}
		
		// Check if game is paused: 
		if(cInput.GetButtonUp("Pause") && !hasLost)
		{
			// Only exact values of 1 and 0 toggle. The lose path leaves timeScale at 0, but
			// hasLost blocks unpausing. While paused, the WaitForSeconds coroutines here stop
			// advancing, because they use scaled time.
			if(Time.timeScale == 1.0f)
			{
				Pause();
			}
			else if(Time.timeScale == 0.0f)
			{
				UnPause();
			}
		}
	}
	
#endregion
//-------------------------------------------------------------------------------------	
#region COMMUNICATION
	
	public void StartPlay(int _nextLevel)
	{
		Resources.UnloadUnusedAssets();
		
		// Level 0 is never saved as a save point. Example with a list of 10 levels: 0–9 build a
		// level, showing its story first if it has one and this is not a reset. Level 10 shows
		// final story 10, 11 shows story 11, and anything larger goes back to the menu.
		levelNumber = _nextLevel;
		
		// Store current level number if not previously or tutorial level:
		if(levelNumber > 0 && levelNumber < Level_Database.LevelList.Count)
			PlayerPrefs.SetInt("SavePoint", levelNumber);
		
		
		// Clean Up Memory:
		System.GC.Collect();
		
		
		// Check if on one of the program levels with story:
		if(levelNumber+1 <= Level_Database.LevelList.Count)
		{
			// Check if level has a following story:
			if(Level_Database.LevelList[levelNumber].hasStory && !isReset)
			{
				// This branch stops at the story screen; the level is only built once
				// ContinueStartingPlay is called.
				isShowingStory = true;
				lensCover.FadeIn(0.5f); 
				
				// Display story:
				int storyNumber = Level_Database.LevelList[levelNumber].storySection;
				guiController.ShowStory(storyNumber);
				
				// Play music:
				GameObject.Find("MusicProducer").SendMessage("FadeIn", Level_Database.LevelList[levelNumber].musicPosition);
			}
			else
			{
				// Continue Starting:
				isReset = false;
				// A reset skips the story once; clearing isReset here lets the next level show its
				// story.
				ContinueStartingPlay();
			}
		}
		// Check if level has completed all levels:
		else if(levelNumber ==  Level_Database.LevelList.Count)
		{
			// Show win story:
			isShowingStory = true;
			lensCover.FadeIn(0.5f); 
			
			// Fade out music:
			GameObject.Find("AmbienceProducer").SendMessage("FadeOut");
			GameObject.Find("MusicProducer").SendMessage("FadeIn", 0.0f);
			
			// Display story:
			guiController.ShowStory(10);	// Last Story of the game
		}
		// Check if on one of the bonus stages:
		else if(levelNumber == Level_Database.LevelList.Count+1)
		{
			isShowingStory = true;
			lensCover.FadeIn(0.5f); 
			
			// Display story:
			guiController.ShowStory(11);
		}
		// If something strange happens and no level found, just go back to the menu:
		else
		{
			GameObject.Find("GameController").GetComponent<State_Controller>().StartMenu();	
		}
	}
	
	
	public void ContinueStartingPlay()
	{
		// Time must be running, because WaitToContinueStarting waits in scaled time and would
		// never finish at timeScale 0.
		Time.timeScale = 1.0f;
		
		guiController.ShowMenu(GameMenus.Loading);
		StartCoroutine("WaitToContinueStarting", 0.1f);
	}
	
	
	public void ContinueStartingMore()
	{
		// Turns the health and pause checks in Update back on.
		isShowingStory = false;

		lensCover.CutToBlack();
		
		guiController.HideAllMenus();

		//-----------------------;
		GameObject.Find("MusicProducer").SendMessage("FadeOut");		// Fade out previous question track
		
		//-----------------------;
		currentLevel = Level_Database.LevelList[levelNumber];
		
		// Get sigils values from database:
		sigilsController = gameObject.AddComponent<Sigils_Controller>();
		// Set before the sigil tiles are found and the sigils are placed below.
		sigilsController.hasPowerUps = currentLevel.hasPowerUps;
		
		// Load scenery array in list:
		foreach(string thisSceneryItem in currentLevel.sceneryObjects)
		{
			// All scenery and meta prefabs are instantiated before FindUseableTiles runs.
			Instantiate(Resources.Load(thisSceneryItem));
		}
		// Load meta objects array in list:
		foreach(string thisMetaItem in currentLevel.metaObjects)
		{
			Instantiate(Resources.Load(thisMetaItem));
		}
		
		// Find placed sigil tiles, get colors and place them:
		sigilsController.FindUseableTiles();
		sigilsController.SetColors(currentLevel.ActiveColors);
		sigilsController.SetUpSigils();
		
		// Ambient music:
		GameObject.Find("AmbienceProducer").SendMessage("PlayTrack", currentLevel.audioTrack);
		
		//-----------------------;
		mainCamera.GetComponent<Camera_FixedFollow>().SetYAngle(birdsEyeAngle);
		// The camera starts from a bird's-eye view (88 degrees, 55 units) over the spawn point
		// until WaitToStartPlayer switches it to follow the player.
		mainCamera.GetComponent<Camera_FixedFollow>().JumpToLookAtPoint(ArenaData.playerSpawn, birdsEyeDistance);
		
		//-----------------------;
		PlayerData.ResetData();
		
		//-----------------------;
		Time.timeScale = 1.0f;
		
		//-----------------------;
		StartCoroutine("WaitToCheckSigils", 7.0f);
		// WaitToCheckSigils is started by name, so StopCoroutine with that name can end it later;
		// WaitToStartPlayer is started from an IEnumerator and cannot be stopped that way. The
		// player appears after 0.5 s and the first sigil check comes after 7 s.
		StartCoroutine(WaitToStartPlayer(0.5f));
	}
	
	
	public void StartNextLevel()
	{
		lensCover.SetDepth(1); 
		lensCover.CutToBlack();
		
		guiController.HideAllMenus();
		guiController.HideHUD();
		
		StartCoroutine(WaitToStartNextLevel(1.0f));
	}
	
	
	public void ClearArena()
	{
		// CLEAN UP MEMORY:
		GameObject[] tileArray = GameObject.FindGameObjectsWithTag("Terrain");
		// Destroy takes effect at the end of the frame, so these objects are still present for the
		// rest of this frame.
		foreach(GameObject thisItem in tileArray)
		{
			Destroy(thisItem);	
		}
		
		GameObject[] itemArray = GameObject.FindGameObjectsWithTag("Item");
		foreach(GameObject thisItem in itemArray)
		{
			Destroy(thisItem);	
		}
		
		GameObject[] enemyArray;
		enemyArray = GameObject.FindGameObjectsWithTag("NPC");
		foreach(GameObject thisEnemy in enemyArray)
		{
			Destroy(thisEnemy);
		}
		Destroy(gameObject.GetComponent<Enemies_Controller>());
		
		GameObject[] fxArray;
		fxArray = GameObject.FindGameObjectsWithTag("FX");
		foreach(GameObject thisFX in fxArray)
		{
			Destroy(thisFX);	
		}
		
		// Reset charge to zero so not hanging on level end:
		PlayerData.SetCharge(0);
		Destroy(GameObject.FindGameObjectWithTag("Player"));
		
		// Clean Memory
		Resources.UnloadUnusedAssets();

	}
	
	
	/// <summary>
	/// Order: the score is checked before recording stops, and sigils are removed through their
	/// controller before it is destroyed. The tile and spawn lists are replaced with empty ones
	/// because tile objects append to ArenaData.tileList when created.
	/// </summary>
	public void EndPlaythrough()
	{
		CheckScore();
		ScoreRecorder.StopRecording();
		
		// Reset data:
		sigilsController.RemoveAllSigils();
		
		ClearArena();
		
		ArenaData.tileList = new List<Vector2>();
		ArenaData.enemySpawnPoints = new List<Vector2>();
		Destroy(gameObject.transform.GetComponent<Sigils_Controller>());
		Destroy(gameObject.transform.GetComponent<Enemies_Controller>());
		Destroy(gameObject.transform.GetComponent<Arena_Builder>());
		
		Resources.UnloadUnusedAssets();
		//-----------------------;
	}
	
	
	private void CheckScore()
	{
		ScoreRecorder.CheckStoryScore();
	}
	
	
	private void Lose()
	{
		CheckScore();
		
		// Null when health reaches zero before the player has spawned.
		if(playerController != null)
			playerController.SetPlayability(false);
		
		lensCover.SetDepth(1);
		lensCover.FadeOut(0.7f); 
		
		StartCoroutine(WaitToShowLose(2.0f));
	}
	
	
	private void Win(float _wait)
	{
		CheckScore();
		StartCoroutine(WaitToStartWin(_wait));
	}
	
	
	public void LevelWon()
	{
		isLevelComplete = true;
		
		if(playerController != null)
		{
			playerController.SetPlayability(false);
			playerController.StrikePose();
		}
		
		// From here to the next StartPlay takes about 3.1 s: 0.1 s, then a 1 s close-up, a 1 s
		// fade, and 1 s on black.
		Win(0.1f);
	}
	
	
	public void ResetArena()
	{
		EndPlaythrough();
		ScoreRecorder.StartRecording(0, 3);
		
		// Set after EndPlaythrough and before StartPlay so the level restarts without its story.
		isReset = true;
		StartPlay(levelNumber);
	}
	
	
	public void Pause()
	{
		guiController.ShowMenu(GameMenus.Pause);
		Time.timeScale = 0.0f;
	}
	
	
	public void UnPause()
	{
		guiController.HideAllMenus();
		Time.timeScale = 1.0f;
	}
	
	
#endregion
//-------------------------------------------------------------------------------------	
#region UTILITY FUNCTIONS
	
	IEnumerator WaitToStartPlayer(float _time)
	{
		yield return new WaitForSeconds(_time);
		
		// Create Player:
		GameObject newPlayer = (GameObject)Instantiate(Resources.Load("Prefabs/Player"));
		// The spawn point's x and z become the motor's starting tile coordinate.
		newPlayer.transform.position = Level_Stats.playerSpawnPoint;
		
		// Link player to the motor with a list of control available tiles:
		newPlayer.GetComponent<Motor_GridMover>().SetUpMotor(ArenaData.tileList, new Vector2(Level_Stats.playerSpawnPoint.x, Level_Stats.playerSpawnPoint.z));
		
		// Find player controller:
		playerController = newPlayer.GetComponent<Player_Controller>();
		playerController.SetPlayability(true);
		
		hasLost = false;
		
		// Flip camera to follow player:
		mainCamera.GetComponent<Camera_FixedFollow>().SetYAngle(playerCameraAngle);
		mainCamera.GetComponent<Camera_FixedFollow>().SetLookAtTarget(newPlayer.transform, playerCameraDistance);
		
		lensCover.FadeIn(0.5f);
		guiController.ShowHUD();
		
		guiController.ShowMenu(GameMenus.LevelBegin);
	}
	
	
	IEnumerator WaitToStartWin(float _time)
	{
		yield return new WaitForSeconds(_time);
		
		// Both names are stopped, so whichever of the two sigil coroutines is pending at the time
		// ends.
		StopCoroutine("WaitToCheckSigils");
		StopCoroutine("WaitToAddSigils");
		
		if(playerController != null)
		{
			playerController.SetPlayability(false);
			playerController.StrikePose();
		}
		
		mainCamera.GetComponent<Camera_FixedFollow>().SetYAngle(closeUpAngle);
		mainCamera.GetComponent<Camera_FixedFollow>().SetLookAtTarget(playerController.transform, closeUpDistance);
		
		StartCoroutine(WaitToCompleteWin(1.0f));	
	}
	
	
	IEnumerator WaitToCompleteWin(float _time)
	{
		yield return new WaitForSeconds(_time);
		
		lensCover.SetDepth(1); 
		lensCover.FadeOut(1.0f); 

		StartCoroutine(WaitToShowNextMenu(1.0f));
	}
	
	
	IEnumerator WaitToShowNextMenu(float _time)
	{
		yield return new WaitForSeconds(_time);
		
		// Sigils are removed before ClearArena and before their controller is destroyed, as in
		// EndPlaythrough.
		sigilsController.RemoveAllSigils();

		ArenaData.ClearData();
		
		ClearArena();
		Destroy(gameObject.transform.GetComponent<Sigils_Controller>());
		Destroy(gameObject.transform.GetComponent<Enemies_Controller>());
		Destroy(gameObject.transform.GetComponent<Arena_Builder>());
		
		StartNextLevel();
	}
	
	
	IEnumerator WaitToStartNextLevel(float _time)
	{
		yield return new WaitForSeconds(_time);
		
		isLevelComplete = false;
		
		// The increment happens here, after the old arena is gone, and StartPlay then routes the
		// new number.
		levelNumber += 1;
		StartPlay(levelNumber);
	}
	
	
	IEnumerator WaitToShowLose(float _time)
	{
		yield return new WaitForSeconds(_time);
		
		// Freezing time stops all scaled waits; ContinueStartingPlay sets timeScale back to 1 when
		// play restarts.
		Time.timeScale = 0.0f;
		
		StopCoroutine("WaitToCheckSigils");
		StopCoroutine("WaitToAddSigils");

		guiController.ShowMenu(GameMenus.Lose);
	}
	
	
	IEnumerator WaitToCheckSigils(float _time)
	{
		yield return new WaitForSeconds(_time);
		
		// The sigils controller decides from the given value whether to add a group. When it does,
		// groups keep coming every 0.2 s while the check with 0.15 passes, and after that the loop
		// waits 10 s before checking again. Otherwise it checks again every 5 s.
		if(sigilsController.NeedSigilsCheck(0.5f))
		{
			sigilsController.AddSigilGroup();
			StartCoroutine("WaitToAddSigils", 0.2f);	
		}
		else
		{
			StartCoroutine("WaitToCheckSigils", 5f);	
		}
	}
	
	
	IEnumerator WaitToAddSigils(float _time)
	{
		yield return new WaitForSeconds(_time);
		
		if(sigilsController.NeedSigilsCheck(0.15f))
		{
			sigilsController.AddSigilGroup();
			StartCoroutine("WaitToAddSigils", 0.2f);	
		}
		else
		{
			StartCoroutine("WaitToCheckSigils", 10f);	
		}
	}
	
	
	IEnumerator WaitToContinueStarting(float _time)
	{
		yield return new WaitForSeconds(_time);

		ContinueStartingMore();
	}
	
#endregion
}
