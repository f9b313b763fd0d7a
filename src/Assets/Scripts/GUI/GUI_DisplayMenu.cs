using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Display options. Fullscreen and resolution are held until Apply. VSync, antialiasing and ambient
/// light take effect as soon as they change.
/// </summary>
public class GUI_DisplayMenu : MonoBehaviour {

    // The max ambient light of the game is defined here
    private float maxAmbient = 0.3f;

    private bool isFullscreen = true;
    private bool isVSync;
    private bool isAntiAliased = true;

    // These are the new values when changed
    private int newWidth;
    private int newHeight;

    // When changing things, it needs to update. This is a list of stuff
    // it would need to reload before the changes take effect.
    private bool isUpdating;
    private bool isFirstLoop;

    void Start() {

        // Get string list of possible resolutions
        Resolution[] resolutions = Screen.resolutions;
        List<string> asString = new List<string>();

        foreach(Resolution resolution in resolutions) {
            // Only include resolutions of 800x600 and up
            if(resolution.width >= 800 && resolution.height >= 600) {
                asString.Add(resolution.width + "x" + resolution.height);
            }
        }

        // Assign the list to the resolution-select field
        transform.GetComponentInChildren<UIPopupList>().items = asString;

        // Make sure it's set to the current resolution
        transform.GetComponentInChildren<UIPopupList>().selection = Screen.currentResolution.width + "x" + Screen.currentResolution.height;

        // Set the check boxes correctly
        if(PlayerPrefs.HasKey("FullScreen")) {
            // With no saved FullScreen key, the checkbox and isFullscreen keep their defaults.
            if(PlayerPrefs.GetInt("FullScreen") == 1) {
                transform.FindChild("Chk_FullScreen").GetComponent<UICheckbox>().isChecked = true;
                isFullscreen = true;
            }
            else {
                transform.FindChild("Chk_FullScreen").GetComponent<UICheckbox>().isChecked = false;
                isFullscreen = false;
            }
        }

    }

    void OnEnable() {

        // These are read on every enable, so the boxes match the quality settings as they are now.
        if(QualitySettings.vSyncCount > 0) {
            transform.FindChild("Chk_VSync").GetComponent<UICheckbox>().isChecked = true;
            isVSync = true;
        }
        else {
            transform.FindChild("Chk_VSync").GetComponent<UICheckbox>().isChecked = false;
            isVSync = false;
        }

        if(QualitySettings.antiAliasing > 0) {
            transform.FindChild("Chk_Antialiasing").GetComponent<UICheckbox>().isChecked = true;
            isAntiAliased = true;
        }
        else {
            transform.FindChild("Chk_Antialiasing").GetComponent<UICheckbox>().isChecked = false;
            isAntiAliased = false;
        }

    }

    // The most common reaction to ESC is to go back to the previous menu.
    // The only exception to this is the pause menu, as that instantly unpauses.
    void Update() {
        if(Input.GetKeyUp(KeyCode.Escape)) {
            GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.Options);
        }
    }

    public void OnResolutionChange(string _selection) {
        // Expects the "WIDTHxHEIGHT" text built in Start, e.g. "1280x720" gives 1280 and 720. Any
        // other text makes int.Parse throw.
        string[] parts = _selection.Split('x');
        newWidth = int.Parse(parts[0]);
        newHeight = int.Parse(parts[1]);
    }

    public void OnSliderChange(float _value) {
        // The slider's 0..1 maps to a grey of 0..0.3. For example, 0.5 gives 0.15 on each channel.
        float newLight = maxAmbient * _value;
        RenderSettings.ambientLight = new Color(newLight, newLight, newLight, 1);
    }

    public void OnFullScreenChecked(bool _isChecked) {
        if(_isChecked) {
            isFullscreen = true;
        }
        else {
            isFullscreen = false;
        }

    }

    public void OnVSyncChecked(bool _isChecked) {
        if(_isChecked) {
            isVSync = true;
            // 1 syncs every vertical blank; 0 turns sync off.
            QualitySettings.vSyncCount = 1;
        }
        else {
            isVSync = false;
            QualitySettings.vSyncCount = 0;
        }
    }

    public void OnAntiAliasingChecked(bool _isChecked) {
        if(_isChecked) {
            isAntiAliased = true;
            // Two samples when on, 0 when off.
            QualitySettings.antiAliasing = 2;
        }
        else {
            isAntiAliased = false;
            QualitySettings.antiAliasing = 0;
        }
    }

    public void OnBackPressed() {
        GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.Options);
    }

    // Apply the settings if they are different than the current settings.
    // EX: Don't change the resolution if the chosen resolution is already the resolution.
    // EX: Don't switch to windowed mode if the game is already windowed.
    public void OnApplyPressed() {

        // GetInt returns 0 for a missing key. With nothing saved, choosing fullscreen writes the
        // key, while choosing windowed changes nothing here.
        if(isFullscreen) {
            if(PlayerPrefs.GetInt("FullScreen") != 1) {
                Screen.fullScreen = true;
                PlayerPrefs.SetInt("FullScreen", 1);
            }
        }
        else {
            if(PlayerPrefs.GetInt("FullScreen") != 0) {
                Screen.fullScreen = false;
                PlayerPrefs.SetInt("FullScreen", 0);
            }
        }

        if(PlayerPrefs.GetInt("FullScreen") == 1) {
            // In fullscreen the resolution is set only when it differs from the current one. The
            // windowed branch always sets it.
            if(newWidth != Screen.currentResolution.width || newHeight != Screen.currentResolution.height) {
                Screen.SetResolution(newWidth, newHeight, true);
            }
        }
        else {
            if(PlayerPrefs.GetInt("FullScreen") == 0) {
                Screen.SetResolution(newWidth, newHeight, false);
            }
        }

        if(State_Controller.currentState != GameState.Off) isUpdating = true;

        // Return to the Options menu
        GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu(GameMenus.Options);
    }

}
