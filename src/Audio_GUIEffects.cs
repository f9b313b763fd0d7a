/*
 * Plays one of three short, non-looping interface sounds on the attached AudioSource. Each call
 * swaps the clip in and restarts playback, cutting off any sound still playing.
 */
using UnityEngine;

public class Audio_GUIEffects : MonoBehaviour {

	public AudioClip Click;
	public AudioClip Flash;
	public AudioClip Bing;
	
	private AudioSource audioSource;

	private void Awake () {
		audioSource = GetComponent<AudioSource>();
		audioSource.ignoreListenerVolume = false;
		audioSource.bypassEffects = true;
		audioSource.loop = false;
		audioSource.clip = Click;
		audioSource.Stop();
		audioSource.volume = 7f;
	}
	
	public void PlayClick () {
		audioSource.clip = Click;
		audioSource.Play();
	}

	public void PlayFlash () {
		audioSource.clip = Flash;
		audioSource.Play();
	}

	public void PlayBing () {
		audioSource.clip = Bing;
		audioSource.Play();
	}
}
