/*
 * Shows the saved story and arcade high scores and the best arcade round, read from PlayerPrefs.
 * It links back to the main menu or on to the delete-confirmation menu. The labels are found in
 * Awake, so UpdateScores works only after this object has woken.
 */
using UnityEngine;

public class GUI_HighScoresMenu : MonoBehaviour {

    // Labels that need to be updated
    private UILabel ScoreStoryLabel;
    private UILabel ScoreArcadeLabel;
    private UILabel HighestRoundLabel;

    void Awake() {

        // Get references
        ScoreStoryLabel = transform.FindChild("lbl_Score_Story").GetComponent<UILabel>();
        ScoreArcadeLabel = transform.FindChild("lbl_Score_Arcade").GetComponent<UILabel>();
        HighestRoundLabel = transform.FindChild("lbl_Round_Arcade").GetComponent<UILabel>();

    }

    public void OnBackPressed() {
        GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.MainMenu);
    }

    // Show delete confirmation menu
    public void OnDeletePressed() {
        GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.DeleteConfirm);
    }

    // Update the high scores.
    public void UpdateScores() {
        // PlayerPrefs.GetInt returns 0 for a missing key. "D8" pads with zeros to eight digits, so
        // 1234 shows as "00001234".
        ScoreStoryLabel.text = PlayerPrefs.GetInt("HighScore_Story").ToString("D8");
        ScoreArcadeLabel.text = PlayerPrefs.GetInt("HighScore_Arcade").ToString("D8");
        // "D3" pads the round to three digits, so round 7 shows as "007".
        HighestRoundLabel.text = PlayerPrefs.GetInt("HighestRound_Arcade").ToString("D3");
    }
}
