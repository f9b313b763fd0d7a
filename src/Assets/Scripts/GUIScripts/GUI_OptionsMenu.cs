/*
 * Options menu that can be reached from both the main menu and the pause menu. Back returns to
 * whichever one matches State_Controller.currentState, and the other buttons open the display,
 * sound, controls or delete-confirmation menus.
 */
using UnityEngine;

public class GUI_OptionsMenu : MonoBehaviour
{
	public GameObject listenerOwner;

    public void OnBackPressed()
    {
	  // Any state other than MainMenu is treated as being in game, so Back leads to the pause
	  // menu.
	  if( State_Controller.currentState == GameState.MainMenu )
	  {
      GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.MainMenu);
      }
      else
      {
        GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.Pause);
      }
    }

    void Update()
    {
       // Escape is handled here only in the main-menu state, so in other states this script
       // ignores the key.
       if( State_Controller.currentState == GameState.MainMenu )
       {
          if( Input.GetKeyUp( KeyCode.Escape ) )
          {
             GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.MainMenu);
          }
        }
    }

    public void OnDisplayPressed()
    {
        GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.Display);
    }
    
    public void OnSoundPressed()
    {
        GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.Sound);
    }

	public void OnControlsPressed()
	{
		GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu( GameMenus.Controls );
	}

    public void OnDeletePressed()
    {
		GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu( GameMenus.DeleteConfirm );
    }
}
