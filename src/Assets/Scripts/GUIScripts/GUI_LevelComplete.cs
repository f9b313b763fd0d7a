/*
 * Shows a "Level n Complete!" header, using Story_Playthrough's levelNumber plus one. The Next
 * button asks the GameController to start the next level.
 */
using UnityEngine;

public class GUI_LevelComplete : MonoBehaviour
{
	private Transform header;
	UILabel headerLabel;
	
	void Awake()
	{
		header = transform.FindChild("lbl_YouLose");
		headerLabel = header.GetComponent<UILabel>();
	}

    public void OnNextPressed()
    {
		GameObject.Find ("GameController").SendMessage("StartNextLevel",SendMessageOptions.DontRequireReceiver);
    }

    public void UpdateText()
    {
        headerLabel.text = "Level " + (GameObject.Find("GameController").GetComponent<Story_Playthrough>().levelNumber + 1) + " Complete!";
    }
}
