/*
 * Main-menu buttons each ask the GameController's GUI_Controller to show another menu, and Quit
 * ends the application. UpdateScores fills three cached labels from values saved in PlayerPrefs.
 */
using UnityEngine;

public class GUI_MainMenu : MonoBehaviour
{
    private UILabel ScoreStoryLabel;
    private UILabel ScoreArcadeLabel;
    private UILabel HighestRoundLabel;

    void Awake()
    {
        ScoreStoryLabel = transform.FindChild("lbl_Score_Story").GetComponent<UILabel>();
        ScoreArcadeLabel = transform.FindChild("lbl_Score_Arcade").GetComponent<UILabel>();
        HighestRoundLabel = transform.FindChild("lbl_Round_Arcade").GetComponent<UILabel>();
    }
	
	public void OnPlayPressed()
	{
		GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu( GameMenus.ModeSelect );
	}

	public void OnTutorialPressed()
	{
		GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu( GameMenus.HowTo );
	}

	public void OnSettingsPressed()
	{
		GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu( GameMenus.Options ); 
	}

	public void OnCreditsPressed()
	{
		GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu( GameMenus.Credits );
	}

	public void OnHighScoresPressed()
	{
		GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu( GameMenus.HighScores );
	}

    public void OnQuitPressed()
    {
        // Application.Quit is ignored when running inside the Unity editor.
        Application.Quit();
    }

	/// <summary>
	/// The labels only refresh when this method is called, not automatically when a score is saved.
	/// </summary>
	public void UpdateScores()
	{
        // "D8" zero-pads the number to eight digits, so 4250 shows as "00004250". A key that was
        // never saved reads as 0 and shows as "00000000".
        ScoreStoryLabel.text = PlayerPrefs.GetInt("HighScore_Story").ToString("D8");
        ScoreArcadeLabel.text = PlayerPrefs.GetInt("HighScore_Arcade").ToString("D8");
        // "D3" pads the round to three digits, so round 7 shows as "007".
        HighestRoundLabel.text = PlayerPrefs.GetInt("HighestRound_Arcade").ToString("D3");
	}
}
