/*
 * Shows one story section page by page. LoadStory caches the text label and texture, takes the
 * section's page list from Illustration_Database and shows the first page. Next appends each later
 * page's text to the label and swaps the illustration, while Prev replaces the text with that
 * page's text alone. Past the last page, or on Skip, section 10 leads to section 11, section 11
 * returns to the menu through State_Controller, and any other section sends ContinueStartingPlay
 * to the GameController.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_Illustration : MonoBehaviour
{
	UILabel labelPageCount;
	UILabel labelStoryText;
	UITexture illustrationTexture;

	int currentPage;
	int totalPages;
	
	int sectionNumber;

	List<Illustration_Page> storySection;

	/// <summary>
	/// Only LoadStory(10) sets this flag. LoadStory(11) leaves it true, so section 11 is still
	/// handled as the end sequence, and the flag is cleared once that section exits to the menu.
	/// </summary>
	bool isEndSequence;

	/// <summary>
	/// This is the only place the text label, texture and page list are assigned, so it has to run
	/// before any button handler is used.
	/// </summary>
	public void LoadStory (int _section)
	{
		labelStoryText = transform.FindChild ("Lbl_StoryText").GetComponent<UILabel>();
		illustrationTexture = transform.FindChild ("IllustrationTexture").GetComponent<UITexture> ();

		storySection = Illustration_Database.StorySections[_section];
		sectionNumber = _section;
	
		if(_section == 10)
		{
			isEndSequence = true;
		}

		totalPages = storySection.Count;
		currentPage = 1;
		labelStoryText.text = storySection[currentPage - 1].storyText;
		illustrationTexture.mainTexture = Resources.Load (storySection[currentPage - 1].illustration) as Texture;
	}
	
	public void OnNextPressed()
	{
		if(currentPage < totalPages)
		{
            currentPage++;
			// Using "+=" keeps the earlier pages' text, so page 3 shows the text of pages 1, 2 and
			// 3 in sequence.
			labelStoryText.text += storySection[currentPage - 1].storyText;
			illustrationTexture.mainTexture = Resources.Load (storySection[currentPage - 1].illustration) as Texture;
		}
		else
		{
			if(isEndSequence) // If we're at the end sequence
			{
				if(sectionNumber == 10)
				{
					LoadStory(11);
				}
				else if(sectionNumber == 11) // Go to the main menu
				{
					GameObject.Find("GameController").GetComponent<State_Controller>().StartMenu();
					isEndSequence = false;
					
				}
			}
			else
			{
				GameObject.Find("GameController").SendMessage("ContinueStartingPlay", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	public void OnPrevPressed()
	{
		if(currentPage > 1)
		{
			currentPage--;
			if(labelPageCount != null)
			{
				labelPageCount.text = currentPage + "/" + totalPages;
			}
			// Going back replaces the text, so it drops the text that Next had added for later
			// pages.
			labelStoryText.text = storySection[currentPage - 1].storyText;
			illustrationTexture.mainTexture = Resources.Load (storySection[currentPage - 1].illustration) as Texture;
		}
	}
	
	public void OnSkipPressed()
	{
		if(isEndSequence )
		{
			if(sectionNumber == 10)
			{
				LoadStory(11);
			}
			else if(sectionNumber == 11)
			{
				GameObject.Find("GameController").GetComponent<State_Controller>().StartMenu();
				isEndSequence = false;
			}
		}
		else
		{
			GameObject.Find("GameController").SendMessage("ContinueStartingPlay", SendMessageOptions.DontRequireReceiver);
		}
	}
}
