/*
 * Plays the player's one-shot sound effects on this object's AudioSource, setting the source
 * volume before each clip. Only the hurt sound plays quieter, at 0.2. Player_Controller calls
 * these on shots, blasts, hits and death.
 */
using UnityEngine;

public class Player_SFX : MonoBehaviour {
	
	public AudioClip normalShot;
	public AudioClip weakShot;
	public AudioClip beamShot;
	public AudioClip hurtSound;
	public AudioClip deadSound;
	public AudioClip spiralSound;
	
	
	public void PlayNormalShot()
	{
		audio.volume = 1;
		audio.PlayOneShot (normalShot);
	}
	
	public void PlayWeakShot()
	{
		audio.volume = 1;
		audio.PlayOneShot (weakShot);
	}
	
	public void PlayBeamShot()
	{
		audio.volume = 1;
		audio.PlayOneShot (beamShot);
	}
	
	public void PlayHurt()
	{
		audio.volume = 0.2f;
		audio.PlayOneShot (hurtSound);
	}
	
	public void PlayDead()
	{
		audio.volume = 1;
		audio.PlayOneShot (deadSound);
	}
	
	public void PlaySpiralShot()
	{
		audio.volume = 1;
		audio.PlayOneShot (spiralSound);
	}
}
