using UnityEngine;

public class GUI_LevelComplete : MonoBehaviour
{
	private Transform header;
	UILabel headerLabel;
	
	void Awake()
	{
		header = base.transform.FindChild("lbl_YouLose");
		headerLabel = header.GetComponent<UILabel>();
	}

    public void OnNextPressed()
    {
		GameObject.Find ("GameController").SendMessage("StartNextLevel",SendMessageOptions.DontRequireReceiver);
    }

    public void UpdateText()
    {
        int num = GameObject.Find("GameController").GetComponent<Story_Playthrough>().levelNumber;
        headerLabel.text = "Level " + (num + 1) + " Complete!";
    }
}
