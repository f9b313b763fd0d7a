/*
 * Button handlers for the second tutorial page: Back returns to the first page, and Menu goes to
 * the main menu.
 */
using UnityEngine;

public class GUI_HowTo_2 : MonoBehaviour 
{
	public void OnBackPressed()
	{
		GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.HowToPlay_1);
	}

	public void OnMenuPressed()
	{
		GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.MainMenu);
	}
}
