/*
 * Returns to the main menu either from the back button or when Escape is released.
 */
using UnityEngine;

public class GUI_CreditsMenu : MonoBehaviour {

    public void OnBackPressed() {
        GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.MainMenu);
    }

    void Update() {
        if(Input.GetKeyUp(KeyCode.Escape)) {
            GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.MainMenu);
        }
    }
}
