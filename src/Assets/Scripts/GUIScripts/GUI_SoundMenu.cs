/*
 * Forwards each slider's value to listenerOwner as an SFX, music or ambience volume message. Back
 * or Escape returns to the options menu.
 */
using UnityEngine;

public class GUI_SoundMenu : MonoBehaviour
{
	/// <summary>
	/// This field is set from outside this class, and if it is null every slider handler throws.
	/// The messages use SendMessage's default options, so a missing receiver logs an error.
	/// </summary>
	public GameObject listenerOwner;
	
	public void OnSFXChange( float _value )
	{
		listenerOwner.SendMessage( "SFXVolumeChange", _value );	
	}

	public void OnMusicChange( float _value )
	{
        listenerOwner.SendMessage("MusicVolumeChange", _value);	
	}

	public void OnAmbienceChange( float _value )
	{
        listenerOwner.SendMessage("AmbienceVolumeChange", _value);	
	}

    void Update()
    {
        if( Input.GetKeyUp( KeyCode.Escape ) )
        {
            GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu( GameMenus.Options );
        }
    }

    public void OnBackPressed()
    {
		GameObject.Find("GameController").GetComponent<GUI_Controller>().ShowMenu( GameMenus.Options );    
    }
}
