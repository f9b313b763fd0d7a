/*
 * Lose-menu buttons. Retry sends ResetArena to the GameController once, and further presses are
 * ignored until ResetRetry clears the flag. Quit returns to the menu through State_Controller.
 */
using UnityEngine;

public class GUI_LoseMenu : MonoBehaviour
{
	public bool isRetrying = false;

    public void OnRetryPressed()
    {
        if( !isRetrying )
        {
          GameObject.Find("GameController").SendMessage("ResetArena");
          isRetrying = true;
        }
    }
    
    public void OnQuitPressed()
    {
        GameObject.Find("GameController").GetComponent<State_Controller>().StartMenu();
    }
    
    public void ResetRetry()
    {
      isRetrying = false;
    }
} 
