/*
 * Confirms or cancels wiping saved data, and either answer returns to the Options menu.
 */
using UnityEngine;

public class GUI_DeleteConfirm : MonoBehaviour {

    // Clear the data
    public void OnYesPressed() {
        PlayerPrefs.DeleteAll();
        // After DeleteAll, the three score keys are written again as zero, so they exist with
        // known values.
        PlayerPrefs.SetInt("HighScore_Arcade", 0);
        PlayerPrefs.SetInt("HighScore_Story", 0);
        PlayerPrefs.SetInt("HighestRound_Arcade", 0);
        GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.Options);
    }

    // Go back to options
    public void OnNoPressed() {
        GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.Options);
    }
}
