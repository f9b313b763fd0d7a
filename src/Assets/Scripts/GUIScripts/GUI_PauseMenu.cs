/*
 * Pause-menu buttons: Resume sends UnPause to the GameController, Options opens the options menu,
 * and Quit returns to the menu through State_Controller.
 */
using UnityEngine;

public class GUI_PauseMenu : MonoBehaviour
{
	public void OnResumePressed()
    {
		GameObject.Find("GameController").SendMessage("UnPause");
    }
    
    public void OnOptionsPressed()
    {
		GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu( GameMenus.Options );
    }

    public void OnQuitPressed()
    {
        GameObject.Find("GameController").GetComponent<State_Controller>().StartMenu();
    }
}
