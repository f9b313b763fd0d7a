/*
 * Button handlers for the first of two tutorial pages: Back returns to the main menu, and Next
 * shows the second page.
 */
using UnityEngine;

public class GUI_HowTo_1 : MonoBehaviour 
{
	public void OnBackPressed()
	{
		GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.MainMenu);
	}

	public void OnNextPressed()
	{
		GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.HowToPlay_2);
	}
}
