/*
 * Lets the player page through Arena_Database.ArenaList, choose a difficulty and start arcade play
 * on the chosen arena. Next and Prev wrap around the list and refresh the counter, title and
 * preview. Start and Back both reset the view to the first arena afterwards. The difficulty and
 * the arena index are sent to the GameController object, which must exist in the scene.
 */
using UnityEngine;

public class GUI_ArenaSelectMenu : MonoBehaviour {

    private UILabel numberLabel;
    private UILabel titleLabel;
    private UITexture previewTexture;

    /// <summary>
    /// Zero-based index that the labels show one-based; for example, index 2 of 3 arenas reads 3/3.
    /// </summary>
    private int selection = 0;

    /// <summary>
    /// Each flag swallows the first Easy or Hard check event, so the first call to OnEasyChecked or
    /// OnHardChecked leaves the difficulty unchanged.
    /// </summary>
    private bool isAutoEasyCheck = true;
    private bool isAutoHardCheck = true;

    private Difficulty currentDifficulty = Difficulty.Normal;

    // Initialize junk
	void Start () {
        numberLabel = transform.FindChild("lbl_ArenaNumber").GetComponent<UILabel>();
        titleLabel = transform.FindChild("lbl_ArenaTitle").GetComponent<UILabel>();
        previewTexture = transform.FindChild("PreviewTexture").GetComponent<UITexture>();

        // Assumes at least one arena, because indexing an empty list throws.
        numberLabel.text = (selection+1) + "/" + Arena_Database.ArenaList.Count;
        titleLabel.text = Arena_Database.ArenaList[selection].title;
	}
	
	// Escape key
	void Update () {
        // Escape returns to mode select like Back does, but keeps the current selection.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.ModeSelect);
        }
	}

    public void OnStartPressed()
    {
        // The difficulty is sent before StartArcadePlay, so it is already set when play starts.
        GameObject.Find("GameController").SendMessage("SetDifficulty", currentDifficulty, SendMessageOptions.DontRequireReceiver);
        GameObject.Find("GameController").SendMessage("StartArcadePlay", selection, SendMessageOptions.DontRequireReceiver);

        ReturnToFirst();
    }

    public void OnNextPressed()
    {
        // From the last index, Next wraps to 0; with 3 arenas, index 2 goes to 0 and the label
        // reads 1/3.
        if (selection < Arena_Database.ArenaList.Count-1)
        {
            selection++;
        }
        else
        {
            selection = 0;
        }

        numberLabel.text = (selection + 1) + "/" + Arena_Database.ArenaList.Count;
        titleLabel.text = Arena_Database.ArenaList[selection].title;
        previewTexture.mainTexture = Resources.Load(Arena_Database.ArenaList[selection].preview) as Texture;
    }

    public void OnPrevPressed()
    {
        // From index 0, Prev wraps to the last arena.
        if (selection > 0)
        {
            selection--;
        }
        else
        {
            selection = Arena_Database.ArenaList.Count-1;
        }

        numberLabel.text = (selection + 1) + "/" + Arena_Database.ArenaList.Count;
        titleLabel.text = Arena_Database.ArenaList[selection].title;
        previewTexture.mainTexture = Resources.Load(Arena_Database.ArenaList[selection].preview) as Texture;
    }

    public void OnBackPressed()
    {
        GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.ModeSelect);
        ReturnToFirst();
    }

    public void OnEasyChecked()
    {
        if (isAutoEasyCheck)
        {
            isAutoEasyCheck = false;
        }
        else
        {
            currentDifficulty = Difficulty.Easy;
        }
    }

    public void OnNormalChecked()
    {
        currentDifficulty = Difficulty.Normal;
    }

    public void OnHardChecked()
    {
        if (isAutoHardCheck)
        {
            isAutoHardCheck = false;
        }
        else
        {
            currentDifficulty = Difficulty.Hard;
        }
    }

    private void ReturnToFirst()
    {

        selection = 0;
        numberLabel.text = (selection + 1) + "/" + Arena_Database.ArenaList.Count;
        titleLabel.text = Arena_Database.ArenaList[selection].title;
        previewTexture.mainTexture = Resources.Load(Arena_Database.ArenaList[selection].preview) as Texture;
    }
}
