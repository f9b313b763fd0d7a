/*
 * Sets up game audio volumes. Start sets the listener volume and finds the ambience and music
 * producer objects. On the first Update it applies the starting volume through the three public
 * setters. Sound effects go through the global listener volume, while ambience and music are
 * forwarded to their producers as a ChangeVolume message.
 */
using UnityEngine;

public class Audio_VolumeController : MonoBehaviour {
	private GameObject ambienceProducer;
	private GameObject musicProducer;
	private float startVolume = 0.5f;
	private bool isStarting = true;

	void Start() {
		AudioListener.volume = 0.5f;
		ambienceProducer = GameObject.Find("AmbienceProducer");
		musicProducer = GameObject.Find("MusicProducer");
	}
	void Update() {
		if(isStarting) {
			SFXVolumeChange(startVolume);
			AmbienceVolumeChange(startVolume);
			MusicVolumeChange(startVolume);
			isStarting = false;
		}
	}
	public void SFXVolumeChange(float _volume) {
		// The value is halved, so the start volume of 0.5 gives a listener volume of 0.25 and
		// overrides the 0.5 set in Start.
		_volume = _volume * 0.5f;
		AudioListener.volume = _volume;
	}
	public void AmbienceVolumeChange(float _volume) {
		ambienceProducer.SendMessage("ChangeVolume", _volume);
	}
	public void MusicVolumeChange(float _volume) {
		musicProducer.SendMessage("ChangeVolume", _volume);
	}
}
