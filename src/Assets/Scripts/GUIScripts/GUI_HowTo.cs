/*
 * Shows a paged how-to-play screen. Awake fills a list of eight text pages and caches the child
 * page-number label, text label and illustration texture. OnEnable resets to page one each time
 * the object is enabled. Next and Back step a one-based page counter and redraw the text, the
 * counter and the illustration. Stepping past either end, or pressing Escape, asks the
 * GameController's GUI_Controller to show the main menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_HowTo : MonoBehaviour
{
	UILabel labelPageCount;
	UILabel labelText;
	UITexture illustrationTexture;

	int currentPage;
	/// <summary>
	/// Kept apart from the list, so it must match the number of Add calls in Awake (eight); a
	/// larger value would make Next index past the list, and a smaller one would end the tutorial
	/// early.
	/// </summary>
	int totalPages = 8;
	
	List<string> howToText = new List<string>();

	void Awake()
	{	
		howToText.Add("Move using WASD or the arrow keys. Aim with the mouse. Press ESC to bring up the pause menu.");
		howToText.Add("Move over multiple tiles of the same color to charge your staff. The more tiles you highlight, " +
					  "the more powerful your charge.");
		howToText.Add("Click the left mouse button or SPACE to shoot enemies that match your charge color.");
		howToText.Add("A charge of 5 or more will cause splash damage to nearby enemies.");
		howToText.Add("A charge of 15 or more will cause damage to any enemy with any charge color!");
		howToText.Add("Click the right mouse button or B to use a shockwave attack that pushes enemies back. Once used, " +
						"the attack will slowly regenerate over time.");
		howToText.Add("Collect power up tiles to refill health, get extra shockwave attacks, or gain temporary special attacks.");
		howToText.Add("The HUD at the bottom of the screen displays your current health, charge, shockwave attack charge, " +
						"power up, and score.");
		
		// These lookups run once in Awake, so the child objects must exist with these exact names
		// before the screen is first enabled.
		labelPageCount = transform.FindChild ("lbl_PageNumber").GetComponent<UILabel>();
		labelText = transform.FindChild ("lbl_Text").GetComponent<UILabel>();
		illustrationTexture = transform.FindChild ("Texture_Illustration").GetComponent<UITexture>();
	}

	public void OnEnable()
	{
		// Every visit restarts at the first page, because OnEnable runs each time the menu is
		// shown.
		currentPage = 1;
		labelText.text = howToText[0];
		// The denominator comes from the list count, so the first page reads "1/8".
		labelPageCount.text = currentPage + "/" + howToText.Count;
		// Page n loads the resource path "Bitmaps/HowTo/HowTo_n", so page 3 uses
		// "Bitmaps/HowTo/HowTo_3".
		illustrationTexture.mainTexture = Resources.Load("Bitmaps/HowTo/HowTo_" + currentPage) as Texture;
	}

    void Update()
    {
        if( Input.GetKeyUp( KeyCode.Escape ) )
        {
            GameObject.Find( "GameController" ).GetComponent<GUI_Controller>().ShowMenu( GameMenus.MainMenu );
        }
    }

	public void OnNextPressed()
	{	
		// On page 8 of 8 the test fails, so Next leaves the tutorial instead of advancing.
		if( currentPage < totalPages )
		{
            currentPage++;
			labelText.text = howToText[currentPage - 1];
			labelPageCount.text = currentPage + "/" + howToText.Count;
			illustrationTexture.mainTexture = Resources.Load("Bitmaps/HowTo/HowTo_" + currentPage) as Texture;
		}
		else
		{
			GameObject.Find( "GameController" ).GetComponent<GUI_Controller>().ShowMenu( GameMenus.MainMenu );
		}
	}

	public void OnBackPressed()
	{
		// On page 1, Back goes to the main menu rather than stopping.
		if( currentPage > 1 )
		{
            currentPage--;
			labelText.text = howToText[currentPage - 1];
			labelPageCount.text = currentPage + "/" + howToText.Count;
			illustrationTexture.mainTexture = Resources.Load("Bitmaps/HowTo/HowTo_" + currentPage) as Texture;
		}
		else
		{
			GameObject.Find( "GameController" ).GetComponent<GUI_Controller>().ShowMenu( GameMenus.MainMenu );
		}
	}
}
