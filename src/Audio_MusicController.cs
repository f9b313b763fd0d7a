/*
 * Fades a single looping song in and out on the attached AudioSource, driven each frame by Update
 * from the fade flags.
 */
using UnityEngine;

public class Audio_MusicController : MonoBehaviour {
	
	public AudioClip SongOne;
	
	private AudioSource audioSource;
	private bool isFadingIn;
	private bool isFadingOut;
	private float currentVolume;
	private float targetVolume;
	private float startTime;
	private float maxVolume = 0.5f;
	
	private bool isSetUp = true;
	
	private void Awake () {
		audioSource = GetComponent<AudioSource>();
		audioSource.ignoreListenerVolume = true;
		audioSource.bypassEffects = true;
		audioSource.loop = true;
		audioSource.clip = SongOne;
		audioSource.Stop();
		audioSource.volume = 0;
		// Until ChangeVolume is called, the target is half of maxVolume, which is 0.25.
		targetVolume = maxVolume  * 0.50f;
	}
	
	private void Update () {
		if (!isFadingIn && !isFadingOut) {
			return;
		} else if (isFadingIn) {
			if (!audioSource.isPlaying) {
				// When the source is stopped at the start of a fade-in, playback resumes from the
				// position passed to FadeIn.
				audioSource.time = startTime;
				audioSource.Play();
			}
			if (currentVolume < targetVolume) {
				// The step is targetVolume × 0.5 per second, so a fade takes about two seconds.
				// For example, with a target of 0.25 the volume rises by 0.125 per second.
				currentVolume += Time.deltaTime * targetVolume * 0.50f;
				audioSource.volume = currentVolume;
			} else {
				isFadingIn = false;
				currentVolume = targetVolume;
				audioSource.volume = currentVolume;
			}
		} else if (isFadingOut) {
			if (currentVolume > 0) {
				currentVolume -= Time.deltaTime * targetVolume * 0.50f;
				audioSource.volume = currentVolume;
			} else {
				isFadingOut = false;
				currentVolume = 0;
				audioSource.volume = currentVolume;
				audioSource.Stop();
			}
		}
	}
	
	public void FadeIn (float _time) {
		// A fade-in only starts while the volume is below the target, so calling it again at full
		// volume keeps the current position.
		if (currentVolume < targetVolume) {
			startTime = _time;
			isFadingIn = true;
			isFadingOut = false;
		}
	}
	
	public void FadeOut () {
		isFadingIn = false;
		isFadingOut = true;
	}
	
	public void StartPlay() {
		audioSource.Play ();
	}
	
	public void ChangeVolume (float _volume) {
		_volume *= maxVolume;
		targetVolume = _volume;
		
		// The first call only stores the new target, with the live volume left for the next fade.
		// Every later call applies the volume at once.
		if (isSetUp == true) {
			isSetUp = false;
		} else {
			audioSource.volume = _volume;
			currentVolume = _volume;
		}
	}
}
