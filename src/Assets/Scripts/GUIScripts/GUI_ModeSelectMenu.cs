/*
 * Mode-select menu. On enable, the Continue button is enabled only when a "SavePoint" key is
 * stored. Story starts story play at 0, Continue starts it at the saved point, and Arcade opens
 * arena select. Back and Escape return to the main menu.
 */
using UnityEngine;

public class GUI_ModeSelectMenu : MonoBehaviour
{
    void OnEnable()
    {
        // This check runs on every enable, so a save point stored since the last visit turns the
        // button on.
        if( !PlayerPrefs.HasKey( "SavePoint" ) )
        {
            GameObject.Find("Btn_Continue").GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            GameObject.Find("Btn_Continue").GetComponent<UIButton>().isEnabled = true;
        }
    }

	void Update()
	{
		if( Input.GetKeyUp( KeyCode.Escape ) )
		{
            GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu( GameMenus.MainMenu);
		}
	}

	public void OnStoryPressed()
	{
		// With DontRequireReceiver, nothing happens and no error is logged if no component on
		// GameController handles StartStoryPlay.
		GameObject.Find("GameController").SendMessage( "StartStoryPlay", 0,  SendMessageOptions.DontRequireReceiver ); 
	}

    public void OnContinuePressed()
    {
        // The key is checked again here, so a press never reads a save point that does not exist.
        if( PlayerPrefs.HasKey( "SavePoint" ) )
        {
            GameObject.Find("GameController").SendMessage( "StartStoryPlay", PlayerPrefs.GetInt( "SavePoint" ),  SendMessageOptions.DontRequireReceiver ); 
        }
    }

	public void OnArcadePressed()
	{
		GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu( GameMenus.ArenaSelect );
	}

	public void OnBackPressed()
	{
		GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu( GameMenus.MainMenu );
	}
}
