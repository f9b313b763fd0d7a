/*
 * Plays the injured or dud clip once through the object's AudioSource when the matching method is
 * called.
 */
using UnityEngine;

public class Enemy_SFX : MonoBehaviour {

    public AudioClip injuredSound;
    public AudioClip dudSound;
    public AudioClip dieSound;
    	
    public void playInjured()
    {
        audio.PlayOneShot(injuredSound);
    }

    public void playDud()
    {
        audio.PlayOneShot(dudSound);
    }
}
