/*
 * Lets the player rebind two keys for each of seven actions (Attack, Special, Pause, Up, Down,
 * Left, Right) and shows the current bindings on fourteen labels. The labels are looked up on the
 * first enable and refreshed on each later enable. An On…Pressed handler asks cInput to rebind one
 * slot and sets isWaitingForInput. Update then refreshes every label on the next key press. Escape
 * goes back to the Options menu, and the default button resets cInput and refreshes the labels
 * after a short delay.
 */
using UnityEngine;
using System.Collections;

public class GUI_ControlsMenu : MonoBehaviour {

    /// <summary>
    /// True from an On…Pressed handler until the next key press. While it is set, Escape does not
    /// leave the menu, because Update checks it first.
    /// </summary>
    private bool isWaitingForInput;

    /// <summary>
    /// Labels come in pairs: the plain name shows binding slot 1 (GetText with no index), and the
    /// "2" name shows slot 2.
    /// </summary>
    private UILabel attackLabel;
    private UILabel attack2Label;
    private UILabel specialLabel;
    private UILabel special2Label;
    private UILabel pauseLabel;
    private UILabel pause2Label;
    private UILabel upLabel;
    private UILabel up2Label;
    private UILabel downLabel;
    private UILabel down2Label;
    private UILabel leftLabel;
    private UILabel left2Label;
    private UILabel rightLabel;
    private UILabel right2Label;

    /// <summary>
    /// Lets OnEnable tell the first activation, which has to find the labels, from later ones,
    /// which only refresh text.
    /// </summary>
    private bool isFirstEnable = true;


    // The labels need to be set, but there's a couple issues, the biggest one being that
    // the menu that's being accessed exists, but it's not enabled, which means every time
    // it is accessed it will need to check to see if the labels are defined, and get them.
    private void GetLabels() {

        // GameObject.Find only returns active objects, so this works only while the menu is
        // enabled, as it is inside OnEnable.
        attackLabel = GameObject.Find("attacklabel").GetComponent<UILabel>();
        attack2Label = GameObject.Find("attack2label").GetComponent<UILabel>();
        specialLabel = GameObject.Find("speciallabel").GetComponent<UILabel>();
        special2Label = GameObject.Find("special2label").GetComponent<UILabel>();
        pauseLabel = GameObject.Find("pauselabel").GetComponent<UILabel>();
        pause2Label = GameObject.Find("pause2label").GetComponent<UILabel>();

        upLabel = GameObject.Find("uplabel").GetComponent<UILabel>();
        up2Label = GameObject.Find("up2label").GetComponent<UILabel>();
        downLabel = GameObject.Find("downlabel").GetComponent<UILabel>();
        down2Label = GameObject.Find("down2label").GetComponent<UILabel>();
        leftLabel = GameObject.Find("leftlabel").GetComponent<UILabel>();
        left2Label = GameObject.Find("left2label").GetComponent<UILabel>();
        rightLabel = GameObject.Find("rightlabel").GetComponent<UILabel>();
        right2Label = GameObject.Find("right2label").GetComponent<UILabel>();

    }


    void OnEnable () {

        // GetLabels must run before any code touches a label. On this first pass the text is left
        // as it is in the scene and is not refreshed.
        if (isFirstEnable) {
            GetLabels();
            isFirstEnable = false;
        }
        else {
            UpdateLabelsNow();
        }

	}

    void Update () {

        // The first key press after a rebind request refreshes all fourteen labels with formatted
        // names and clears the wait flag.
        if(isWaitingForInput) {
            if(Input.anyKeyDown) {
                UpdateLabelsNow();
                isWaitingForInput = false;
            }
        }

        else {
            // Escape is only handled when no rebind is pending, so the key pressed to rebind never
            // also leaves the menu.
            if(Input.GetKeyUp(KeyCode.Escape)) {
                GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.Options);
            }
        }

	}

    public void UpdateLabels() {
        // The coroutine is started by its string name, so it has to stay named WaitToUpdateLabels
        // and take one float. The refresh runs 0.01 seconds later, not in this frame.
        StartCoroutine("WaitToUpdateLabels", 0.01f);
    }

    // Functions which pop a menu to get a keypress, and assign the player's action to it.
    public void OnAttackPressed() {
        // Slot 1 is rebound with index 1 and read back without an index. The label gets the raw
        // text at once, and Update puts the formatted text in after the next key press.
        cInput.ChangeKey("Attack", 1);
        attackLabel.text = cInput.GetText("Attack");
        isWaitingForInput = true;
    }

    public void OnAttack2Pressed() {
        // Slot 2 is both rebound and read with an explicit index of 2.
        cInput.ChangeKey("Attack", 2);
        attack2Label.text = cInput.GetText("Attack", 2);
        isWaitingForInput = true;
    }

    public void OnSpecialPressed() {
        cInput.ChangeKey("Special", 1);
        specialLabel.text = cInput.GetText("Special");
        isWaitingForInput = true;
    }

    public void OnSpecial2Pressed() {
        cInput.ChangeKey("Special", 2);
        special2Label.text = cInput.GetText("Special", 2);
        isWaitingForInput = true;
    }

    public void OnPausePressed() {
        cInput.ChangeKey("Pause", 1);
        pauseLabel.text = cInput.GetText("Pause");
        isWaitingForInput = true;
    }

    public void OnPause2Pressed() {
        cInput.ChangeKey("Pause", 2);
        pause2Label.text = cInput.GetText("Pause", 2);
        isWaitingForInput = true;
    }

    public void OnUpPressed() {
        cInput.ChangeKey("Up", 1);
        upLabel.text = cInput.GetText("Up");
        isWaitingForInput = true;
    }

    public void OnUp2Pressed() {
        cInput.ChangeKey("Up", 2);
        up2Label.text = cInput.GetText("Up", 2);
        isWaitingForInput = true;
    }

    public void OnDownPressed() {
        cInput.ChangeKey("Down", 1);
        downLabel.text = cInput.GetText("Down");
        isWaitingForInput = true;
    }

    public void OnDown2Pressed() {
        cInput.ChangeKey("Down", 2);
        down2Label.text = cInput.GetText("Down", 2);
        isWaitingForInput = true;
    }

    public void OnLeftPressed() {
        cInput.ChangeKey("Left", 1);
        leftLabel.text = cInput.GetText("Left");
        isWaitingForInput = true;
    }

    public void OnLeft2Pressed() {
        cInput.ChangeKey("Left", 2);
        left2Label.text = cInput.GetText("Left", 2);
        isWaitingForInput = true;
    }

    public void OnRightPressed() {
        cInput.ChangeKey("Right", 1);
        rightLabel.text = cInput.GetText("Right");
        isWaitingForInput = true;
    }

    public void OnRight2Pressed() {
        cInput.ChangeKey("Right", 2);
        right2Label.text = cInput.GetText("Right", 2);
        isWaitingForInput = true;
    }

    // Return to the Options Screen
    public void OnBackPressed() {
        GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.Options);
    }


    // Load the default controls in cInput
    public void OnDefaultPressed() {
        // The labels are refreshed through the delayed coroutine, not UpdateLabelsNow, so they
        // read cInput after the reset has had a moment to apply.
        cInput.ResetInputs();
        UpdateLabels();
    }


    // This is a prettier name for stuff like "Left Mouse" instead of "Mouse 0"
    private string FormatInput(string _button) {

        // Matches whole strings with case, so "Mouse0" becomes "Left Mouse" but "mouse0" stays as
        // it is.
        if(_button == "Mouse0") return "Left Mouse";
        if(_button == "Mouse1") return "Right Mouse";
        if(_button == "Mouse2") return "Middle Mouse";
        if(_button == "Escape") return "ESC";

        // Any other name is passed through unchanged, for example "Space" stays "Space".
        return _button;
    }


    // After an input is pressed, reload all the labels
    public void UpdateLabelsNow() {

        // Each action is read twice, once for slot 1 and once with index 2, and each result passes
        // through FormatInput.
        attackLabel.text = FormatInput(cInput.GetText("Attack"));
        specialLabel.text = FormatInput(cInput.GetText("Special"));
        pauseLabel.text = FormatInput(cInput.GetText("Pause"));
        attack2Label.text = FormatInput(cInput.GetText("Attack", 2));
        special2Label.text = FormatInput(cInput.GetText("Special", 2));
        pause2Label.text = FormatInput(cInput.GetText("Pause", 2));
        upLabel.text = FormatInput(cInput.GetText("Up"));
        downLabel.text = FormatInput(cInput.GetText("Down"));
        leftLabel.text = FormatInput(cInput.GetText("Left"));
        rightLabel.text = FormatInput(cInput.GetText("Right"));
        up2Label.text = FormatInput(cInput.GetText("Up", 2));
        down2Label.text = FormatInput(cInput.GetText("Down", 2));
        left2Label.text = FormatInput(cInput.GetText("Left", 2));
        right2Label.text = FormatInput(cInput.GetText("Right", 2));

    }


    private IEnumerator WaitToUpdateLabels(float _time) {
        // After the wait it runs the same fourteen assignments as UpdateLabelsNow, so an added
        // action has to be added in both places.
        yield return new WaitForSeconds(_time);
        attackLabel.text = FormatInput(cInput.GetText("Attack"));
        specialLabel.text = FormatInput(cInput.GetText("Special"));
        pauseLabel.text = FormatInput(cInput.GetText("Pause"));
        attack2Label.text = FormatInput(cInput.GetText("Attack", 2));
        special2Label.text = FormatInput(cInput.GetText("Special", 2));
        pause2Label.text = FormatInput(cInput.GetText("Pause", 2));
        upLabel.text = FormatInput(cInput.GetText("Up"));
        downLabel.text = FormatInput(cInput.GetText("Down"));
        leftLabel.text = FormatInput(cInput.GetText("Left"));
        rightLabel.text = FormatInput(cInput.GetText("Right"));
        up2Label.text = FormatInput(cInput.GetText("Up", 2));
        down2Label.text = FormatInput(cInput.GetText("Down", 2));
        left2Label.text = FormatInput(cInput.GetText("Left", 2));
        right2Label.text = FormatInput(cInput.GetText("Right", 2));
    }

}
