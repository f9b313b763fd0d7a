/*
 * Owns the top-level game state. At start-up it picks a resolution, sets up input and plays the
 * splash sequence, then switches between the title menu and a story or arcade playthrough. A
 * playthrough is a component added to this object and destroyed again in StartMenu, which picks
 * the one to end from currentState, so currentState must be updated whenever play starts. The
 * splash path is timed: 3 s of splash, then a 2 s fade-out, then 3 s more before StartMenu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof (GUI_Controller))]
public class State_Controller : MonoBehaviour {
	
	public static GameState currentState;
	public static GameState newState;
	
	private GUI_Controller guiController;
	private GameObject mainCamera;
	private Camera_LensCover lensCover;
	
	private Transform	playerTransform;
	
	private Arcade_Playthrough arcadePlaythrough;
	private Story_Playthrough storyPlaythrough;
	
	private GameObject 	titleScenery;
	private int 		firstWave = 1;
	
	private int 	depthTop = 3;
	private int 	selectedArena;
	
	Difficulty currentDifficulty = Difficulty.Normal;
	
#region INITIALIZATION

	void Awake () 
	{	
		//-----------------------------;
		Resolution[] availableResolutions = Screen.resolutions;
		
		if(availableResolutions.Length > 0)
		{
			// Set it to the max resolution available:
			int maxWidth = availableResolutions[availableResolutions.Length-1].width;
			int maxHeight = availableResolutions[availableResolutions.Length-1].height;
			Screen.SetResolution(maxWidth, maxHeight, true);
			PlayerPrefs.SetInt("FullScreen", 1);
		}
		//-----------------------------;
		
		gameObject.GetComponent<Input_SetUp>().SetUpInput();
		// Set before StartMenu first runs, so its teardown branch matches neither playthrough.
		currentState = GameState.MainMenu;
			
		guiController = gameObject.transform.GetComponent<GUI_Controller>();
		
		mainCamera = GameObject.Find("Main Camera");
		lensCover = GameObject.Find("Camera_Cover").GetComponent<Camera_LensCover>();
		
		ScoreRecorder.CheckSavedScores();
	}
	
	
	void Start()
	{
		lensCover.FadeIn(0.7f); 
		guiController.ShowSplashScreen();
		StartCoroutine("WaitWhileShowingSplashScreen", 3f);
	}
	
#endregion

#region COMMUNICATION

	public void StartStoryPlay(int _level)
	{
		lensCover.CutToBlack();
		
		guiController.HideAllGUIs();
		
		// Title scenery is created in StartMenu, so it exists whenever play is started from the
		// menu.
		Destroy(titleScenery);
		System.GC.Collect();
		
		storyPlaythrough= gameObject.AddComponent<Story_Playthrough>();
		storyPlaythrough.StartPlay(_level);
		
		currentState = GameState.StoryMode;
	}
	
	
	public void StartArcadePlay(int _selection)
	{
		lensCover.CutToBlack();
		
		guiController.HideAllGUIs();
		
		Destroy(titleScenery);
		System.GC.Collect();
		
		arcadePlaythrough = gameObject.AddComponent<Arcade_Playthrough>();
		arcadePlaythrough.StartPlay(_selection, firstWave, currentDifficulty);
		
		currentState = GameState.ArcadeMode;	
		// The wave handed to StartPlay is reset to 1 after use.
		firstWave = 1;
	}
	
	
	public void SetDifficulty(Difficulty _difficulty)
	{
		currentDifficulty = _difficulty;	
	}
	
	
	/// <summary>
	/// Order matters: the running playthrough's EndPlaythrough runs before its component is
	/// destroyed, then the title backdrop is rebuilt behind a black cover and faded in.
	/// </summary>
	public void StartMenu()
	{
		if(currentState == GameState.ArcadeMode)
		{
			arcadePlaythrough.EndPlaythrough();
			Destroy(arcadePlaythrough);
		}
		else if(currentState == GameState.StoryMode)
		{
			storyPlaythrough.EndPlaythrough();
			Destroy(storyPlaythrough);
		}
		
		//-----------------------;
		lensCover.CutToBlack();
		System.GC.Collect();
		
		titleScenery = (GameObject)Instantiate(Resources.Load("Prefabs/Scenery/_Backdrops/Backdrop_TitleScreen_001"));
		
		mainCamera.GetComponent<Camera_FixedFollow>().SetYAngle(35);
		mainCamera.GetComponent<Camera_FixedFollow>().JumpToLookAtPoint(Vector3.zero, 20);
		
		// Restores normal speed because the pause and lose screens leave Time.timeScale at 0.
		Time.timeScale = 1.0f;
		
		//-----------------------;
		lensCover.SetDepth(depthTop);
		lensCover.FadeIn(0.7f); 
			
		guiController.ShowMenu(GameMenus.MainMenu);
		guiController.ShowVersion();
		guiController.HideHUD();
		
		//-----------------------;
		GameObject.Find("AmbienceProducer").SendMessage("PlayTrack", 3);
		GameObject.Find("MusicProducer").SendMessage("FadeIn", 0.1f);
		//-----------------------;
		
		currentState = GameState.MainMenu;
	}
	
#endregion

#region UTILITIES

	IEnumerator WaitWhileShowingSplashScreen(float _time)
	{
		yield return new WaitForSeconds(_time);
		
		guiController.HideSplashScreen();
		lensCover.SetDepth(depthTop);
		lensCover.FadeOut(2.0f); 
		
		StartCoroutine ("WaitToShowMainMenu", 3f);
	}
	
	
	IEnumerator WaitToShowMainMenu(float _time)
	{
		yield return new WaitForSeconds(_time);
		StartMenu();
	}
	
#endregion
}
