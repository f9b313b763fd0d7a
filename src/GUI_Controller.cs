/*
 * Drives the scene's UI by looking up each menu, banner message, tutorial arrow, splash screen,
 * version label and the HUD by name once, hiding them, and then showing or hiding them on request.
 * ShowMenu and its string wrapper ParseMenu clear the menu set before enabling one target, so at
 * most one menu from that set is visible after a call. The wave and level banners are cleared only
 * by their own hide methods or by returning to the main menu. Shown objects are moved to a fixed
 * local position, and some are told through SendMessage to refresh text, reset or start a tween.
 * Awake must run before any other method, because every method uses the cached references.
 */
using UnityEngine;

public class GUI_Controller : MonoBehaviour {

    // State menus
    private GameObject mainMenu;
    private GameObject modeSelectMenu;
    private GameObject arenaSelectMenu;
    private GameObject highScoresMenu;
    private GameObject creditsMenu;
    private GameObject waveWinMessage;
    private GameObject waveBeginMessage;
    private GameObject levelBeginMessage;
    private GameObject levelCompleteMenu;
    private GameObject loseMenu;
    private GameObject pauseMenu;
    private GameObject optionsMenu;
    private GameObject soundMenu;
    private GameObject displayMenu;
    private GameObject controlsMenu;
    private GameObject illustrationMenu;
    private GameObject deleteConfirm;
    private GameObject loadingMessage;
    private GameObject splashScreen;
    private GameObject versionMessage;

    // Tutorial Objects
    private GameObject exitArrow01;
    private GameObject exitArrow02;

    /// <summary>
    /// The HUD is switched only by ShowHUD, HideHUD and HideAllGUIs, and ShowMenu never touches it,
    /// so it stays visible under any menu until it is hidden explicitly.
    /// </summary>
    private GameObject HUD;
    private GameObject howToMenu;

    // Position variables
    private Vector3 menuPosition = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Arrows sit 10 units above the local origin, while menus use the origin itself; the banner
    /// cases in ShowMenu take only x and y from menuPosition.
    /// </summary>
    private Vector3 arrowPosition = new Vector3(0f, 10f, 0f);

    // Initialize Menu Objects
	void Awake () {
        // GameObject.Find returns only active objects, so each of these must be active in the
        // scene when Awake runs. The cached references stay usable after HideAllGUIs deactivates
        // the objects, and later lookups by name would no longer find them.
        mainMenu = GameObject.Find("Menu_MainMenu");
        modeSelectMenu = GameObject.Find("Menu_ModeSelect");
        arenaSelectMenu = GameObject.Find("Menu_ArenaSelect");
        highScoresMenu = GameObject.Find("Menu_HighScores");
        creditsMenu = GameObject.Find("Menu_Credits");
        waveWinMessage = GameObject.Find("Message_WaveComplete");
        waveBeginMessage = GameObject.Find("Message_WaveBeginning");
        levelBeginMessage = GameObject.Find("Message_LevelBeginning");
        levelCompleteMenu = GameObject.Find("Menu_LevelComplete");
        loseMenu = GameObject.Find("Menu_Lose");
        pauseMenu = GameObject.Find("Menu_Pause");
        optionsMenu = GameObject.Find("Menu_Options");
        soundMenu = GameObject.Find("Menu_Sound");
        displayMenu = GameObject.Find("Menu_Display");
        controlsMenu = GameObject.Find("Menu_Controls");
        illustrationMenu = GameObject.Find("Menu_Illustration");
        deleteConfirm = GameObject.Find("Menu_DeleteConfirm");
        HUD = GameObject.Find("HUD");
        loadingMessage = GameObject.Find("Message_Loading");
        exitArrow01 = GameObject.Find("Message_Arrow_01");
        exitArrow02 = GameObject.Find("Message_Arrow_02");
        howToMenu = GameObject.Find("Menu_HowTo");
        splashScreen = GameObject.Find("SplashScreen");
        versionMessage = GameObject.Find("Message_Version");
		
		HideAllGUIs();
	}

    // Method for changing between Main menu screens
    public void ShowMenu(GameMenus _menu)
    {
        // Clearing the menu set first means each case below only has to enable its own target; the
        // wave and level banners are not in that set and stay up unless the MainMenu case clears
        // them.
        HideAllMenus();        

        switch (_menu)
        {
            case GameMenus.MainMenu:
                // Returning to the main menu is the only case that also drops the banners and the
                // tutorial arrows.
                HideAllMessages();
                HideArrows();

                mainMenu.SetActive(true);
                mainMenu.transform.localPosition = menuPosition;
                // DontRequireReceiver lets this menu ask for a score refresh without an error when
                // no script on it handles UpdateScores.
                mainMenu.SendMessage("UpdateScores", SendMessageOptions.DontRequireReceiver);
                break;
            case GameMenus.ModeSelect:                
                modeSelectMenu.SetActive(true);
                modeSelectMenu.transform.localPosition = menuPosition;
                break;
            case GameMenus.ArenaSelect:
                arenaSelectMenu.SetActive(true);
                arenaSelectMenu.transform.localPosition = menuPosition;
                break;
            case GameMenus.HighScores:
                highScoresMenu.SetActive(true);
                highScoresMenu.transform.localPosition = menuPosition;
                highScoresMenu.SendMessage("UpdateScores", SendMessageOptions.DontRequireReceiver);
                break;
            case GameMenus.Credits:
                creditsMenu.SetActive(true);
                creditsMenu.transform.localPosition = menuPosition;
                break;
            case GameMenus.Pause:                
                pauseMenu.SetActive(true);
                pauseMenu.transform.localPosition = menuPosition;
                break;
            case GameMenus.Options:
                
                optionsMenu.SetActive(true);
                optionsMenu.transform.localPosition = menuPosition;
                break;
            case GameMenus.WaveComplete:
                
                waveWinMessage.SetActive(true);
                // Only x and y are reset, so the banner keeps its own z; the other menus are
                // placed at the full zero vector.
                waveWinMessage.transform.localPosition = new Vector3(menuPosition.x, menuPosition.y, waveWinMessage.transform.localPosition.z);
                // UpdateText and StartTween are sent with the default options, so the object needs
                // a receiver for each, or Unity logs an error.
                waveWinMessage.SendMessage("UpdateText");
                waveWinMessage.SendMessage("StartTween");
                break;
            case GameMenus.WaveBegin:
                
                waveBeginMessage.SetActive(true);
                waveBeginMessage.transform.localPosition = new Vector3(menuPosition.x, menuPosition.y, waveBeginMessage.transform.localPosition.z);
                waveBeginMessage.SendMessage("UpdateText");
                waveBeginMessage.SendMessage("StartTween");
                break;
            case GameMenus.LevelBegin:
                
                levelBeginMessage.SetActive(true);
                levelBeginMessage.transform.localPosition = new Vector3(menuPosition.x, menuPosition.y, levelBeginMessage.transform.localPosition.z);
                levelBeginMessage.SendMessage("UpdateText");
                levelBeginMessage.SendMessage("StartTween");
                break;
            case GameMenus.LevelComplete:                
                levelCompleteMenu.SetActive(true);
                levelCompleteMenu.transform.localPosition = new Vector3(menuPosition.x, menuPosition.y, levelCompleteMenu.transform.localPosition.z);
                levelCompleteMenu.SendMessage("UpdateText");
                break;
            case GameMenus.Lose:
                
                loseMenu.SetActive(true);
                loseMenu.transform.localPosition = menuPosition;
                loseMenu.SendMessage("ResetRetry");
                break;
            case GameMenus.Controls:

                controlsMenu.SetActive(true);
                controlsMenu.transform.localPosition = menuPosition;
                controlsMenu.SendMessage("UpdateLabels");
                break;
            case GameMenus.Display:

                displayMenu.SetActive(true);
                displayMenu.transform.localPosition = menuPosition;
                break;
            case GameMenus.Sound:

                soundMenu.SetActive(true);
                soundMenu.transform.localPosition = menuPosition;
                break;
            case GameMenus.HowTo:

                howToMenu.SetActive(true);
                howToMenu.transform.localPosition = menuPosition;
                break;
            case GameMenus.DeleteConfirm:

                deleteConfirm.SetActive(true);
                deleteConfirm.transform.localPosition = menuPosition;
                break;
            case GameMenus.Loading:
                
                loadingMessage.SetActive(true);
                loadingMessage.transform.localPosition = menuPosition;
                break;
            // Reached for any GameMenus value without a case above; by then the whole menu set is
            // already hidden.
            default:
                Debug.Log("CAN'T FIND MENU!!!!");
                break;
        }
    }

    /// <summary>
    /// Replaces any menu with the illustration screen and passes the section number to its
    /// GUI_Illustration component, which must be present because GetComponent would return null
    /// otherwise.
    /// </summary>
    public void ShowStory(int _section)
    {
        HideAllMenus();

        illustrationMenu.SetActive(true);
        illustrationMenu.transform.localPosition = menuPosition;
        illustrationMenu.GetComponent<GUI_Illustration>().LoadStory(_section);
    }

    // Parse String into menu
    public void ParseMenu(string _menu)
    {
        GameMenus currentMenu;
        try
        {
            // Enum.Parse matches member names case-sensitively: "Pause" gives GameMenus.Pause,
            // while "pause", an unknown name or null throws and lands in the catch.
            currentMenu = (GameMenus)System.Enum.Parse(typeof(GameMenus), _menu);
        }
        catch (System.Exception e)
        {
            Debug.Log("NOT A VALID MENU STRING!!!!!!");
            Debug.Log(e.Message);
            // Any parse failure falls back to the main menu, so a menu is still shown.
            currentMenu = GameMenus.MainMenu;
        }
        
        ShowMenu(currentMenu);
    }

    // Show the splash screen
    public void ShowSplashScreen()
    {
        // The splash screen is not in HideAllMenus, so it stays active across ShowMenu calls; its
        // fading is left to the object's FadeIn and FadeOut receivers.
        splashScreen.SetActive(true);
        splashScreen.transform.localPosition = menuPosition;
        splashScreen.SendMessage("FadeIn");
    }

    // Hide the splash screen
    public void HideSplashScreen()
    {
        // Only FadeOut is sent; the object is not deactivated here.
        splashScreen.SendMessage("FadeOut");
    }

    // Method for adding - subtracting arrows
    public void ShowArrow01()
    {
        // Both arrow methods activate one arrow, place it and then fade it in; they differ only in
        // which object they use.
        exitArrow01.SetActive(true);
        exitArrow01.transform.localPosition = arrowPosition;
        exitArrow01.SendMessage("FadeIn");
    }

    public void ShowArrow02()
    {
        exitArrow02.SetActive(true);
        exitArrow02.transform.localPosition = arrowPosition;
        exitArrow02.SendMessage("FadeIn");
    }

    public void HideArrows()
    {
        // Only arrows that are currently active are asked to hide, and the hiding itself is left
        // to their HideArrow receivers rather than SetActive(false).
        if (exitArrow01.activeSelf)
        {
            exitArrow01.SendMessage("HideArrow");
        }

        if (exitArrow02.activeSelf)
        {
            exitArrow02.SendMessage("HideArrow");
        }
    }

    public void HideAllMessages()
    {
        // Clears the three banners that HideAllMenus leaves alone.
        waveWinMessage.SetActive(false);
        waveBeginMessage.SetActive(false);
        levelBeginMessage.SetActive(false);
    }

    public void ShowVersion()
    {
        versionMessage.SetActive(true);
        versionMessage.transform.localPosition = menuPosition;     
    }

    public void HideWaveStartMessage()
    {
        waveBeginMessage.SetActive(false);
    }

    public void HideWaveEndMessage()
    {
        waveWinMessage.SetActive(false);
    }

    public void HideLevelStartMessage()
    {
        levelBeginMessage.SetActive(false);
    }

    /// <summary>
    /// Deactivates the menu set, including the illustration and loading screens; the three banners,
    /// HUD, splash screen, version message and arrows are left as they are.
    /// </summary>
    public void HideAllMenus()
    {
        mainMenu.SetActive(false);
        modeSelectMenu.SetActive(false);
        arenaSelectMenu.SetActive(false);
        highScoresMenu.SetActive(false);
        creditsMenu.SetActive(false);
        loseMenu.SetActive(false);
        levelCompleteMenu.SetActive(false);
        pauseMenu.SetActive(false);
        optionsMenu.SetActive(false);
        controlsMenu.SetActive(false);
        displayMenu.SetActive(false);
        soundMenu.SetActive(false);
        illustrationMenu.SetActive(false);
        deleteConfirm.SetActive(false);
        loadingMessage.SetActive(false);
        howToMenu.SetActive(false);
    }

    // Hide All GUIs
    public void HideAllGUIs()
    {
        // Runs from Awake on the freshly found references; beyond the menu set it also hides the
        // HUD and the version message and asks any active arrows to hide.
        mainMenu.SetActive(false);		
		modeSelectMenu.SetActive(false);
        arenaSelectMenu.SetActive(false);
        highScoresMenu.SetActive(false);
        creditsMenu.SetActive(false);
		waveWinMessage.SetActive(false);
		waveBeginMessage.SetActive(false);
		loseMenu.SetActive(false);		
		pauseMenu.SetActive(false);
        optionsMenu.SetActive(false);
        controlsMenu.SetActive(false);
        displayMenu.SetActive(false);
        soundMenu.SetActive(false);
        illustrationMenu.SetActive(false);
		deleteConfirm.SetActive(false);
		HUD.SetActive(false);
        loadingMessage.SetActive(false);
        howToMenu.SetActive(false);
        versionMessage.SetActive(false);

        HideArrows();
    }

    public void ShowHUD()
    {
        HUD.SetActive(true);
    }

    public void RepositionHUD()
    {
    }

    public void HideHUD()
    {
        HUD.SetActive(false);
    }
}
