/*
 * Plays one looping ambience clip at a time on the attached AudioSource, chosen by track number,
 * and fades it in or out. The PlayTrack helpers restart the source at zero volume and set the
 * fade-in flag. Update then raises or lowers the volume each frame until the target or zero is
 * reached.
 */
using UnityEngine;

public class Audio_AmbienceController : MonoBehaviour {
	
	public AudioClip LibraryNoise;
	public AudioClip GraveyardNoise;
	public AudioClip SwampNoise;
	public AudioClip AstralNoise;
	public AudioClip BadlandsNoise;
	public AudioClip BridgeNoise;
	public AudioClip ChaosNoise;
	
	private AudioSource thisSource;
	private float fadeInVolume;
	private bool isFadingIn;
	private bool isFadingOut;
	private float maxVolume = 0.75f;
	/// <summary>
	/// targetVolume is overwritten in Start with maxVolume, so it starts at 0.75 and never at 1.0.
	/// </summary>
	private float targetVolume = 1.0f;
	
	private void Start () {
		thisSource = gameObject.GetComponent<AudioSource>();
		thisSource.ignoreListenerVolume = true;
		thisSource.bypassEffects = true;
		thisSource.loop = true;
		targetVolume = maxVolume;
	}
	
	private void Update () {
		if (!isFadingIn && !isFadingOut) {
			return;
		} else if (isFadingOut) {
			// The step is targetVolume × 0.5 per second, so a full fade takes about two seconds
			// whatever the target is. For example, with a target of 0.75 the volume drops by 0.375
			// per second. Fading out leaves the clip playing at zero volume.
			thisSource.volume -= Time.deltaTime * targetVolume * 0.50f;
			if (thisSource.volume <= 0) {
				thisSource.volume = 0f;
				isFadingOut = false;
			}
		} else { // fadingIn
			if (fadeInVolume < targetVolume) {
				fadeInVolume += Time.deltaTime * targetVolume * 0.50f;
				thisSource.volume = fadeInVolume;
			} else {
				thisSource.volume = targetVolume;
				isFadingIn = false;
			}
		}
	}
	
	public void ChangeVolume(float _volume) {
		// _volume is a fraction of maxVolume, so 0.5 gives 0.375. It applies at once and also
		// becomes the level for later fades.
		targetVolume = _volume * maxVolume;
		thisSource.volume = targetVolume;
	}
	
	public void FadeOut() {
		isFadingOut = true;
		isFadingIn = false;
	}
	
	/// <summary>
	/// Track numbers 1 to 6 each select one clip. Any other number changes nothing and leaves the
	/// current clip playing.
	/// </summary>
	public void PlayTrack(int _track) {
		if (_track == 1) {
			PlayLibrary();
		} else if (_track == 2) {
			PlayGraveyard();
		} else if (_track == 3) {
			PlaySwamp();
		} else if (_track == 4) {
			PlayAstral();
		} else if (_track == 5) {
			PlayBadlands();
		} else if (_track == 6) {
			PlayChaos();
		}
	}
	
	private void PlayLibrary() {
		// Each Play helper stops the source, sets the volume to zero and starts the fade-in before
		// playing, so a new clip never starts at full volume.
		thisSource.Stop();
		fadeInVolume = 0f;
		thisSource.volume = fadeInVolume;
		isFadingIn = true;
		isFadingOut = false;
		thisSource.clip = LibraryNoise;
		thisSource.Play();
	}
	
	private void PlayGraveyard() {
		thisSource.Stop();
		fadeInVolume = 0f;
		thisSource.volume = fadeInVolume;
		isFadingIn = true;
		isFadingOut = false;
		thisSource.clip = GraveyardNoise;
		thisSource.Play();
	}
	
	private void PlaySwamp() {
		thisSource.Stop();
		fadeInVolume = 0f;
		thisSource.volume = fadeInVolume;
		isFadingIn = true;
		isFadingOut = false;
		thisSource.clip = SwampNoise;
		thisSource.Play();
	}
	
	private void PlayAstral() {
		thisSource.Stop();
		fadeInVolume = 0f;
		thisSource.volume = fadeInVolume;
		isFadingIn = true;
		isFadingOut = false;
		thisSource.clip = AstralNoise;
		thisSource.Play();
	}
	
	private void PlayBadlands() {
		thisSource.Stop();
		fadeInVolume = 0f;
		thisSource.volume = fadeInVolume;
		isFadingIn = true;
		isFadingOut = false;
		thisSource.clip = BadlandsNoise;
		thisSource.Play();
	}
	
	private void PlayChaos() {
		thisSource.Stop();
		fadeInVolume = 0f;
		thisSource.volume = fadeInVolume;
		isFadingIn = true;
		isFadingOut = false;
		thisSource.clip = ChaosNoise;
		thisSource.Play();
	}
}
