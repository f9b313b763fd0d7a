/*
 * Loops the attached clip on request; once the game state is MainMenu, it turns looping off so the
 * clip stops after its current pass.
 */
using UnityEngine;

public class Audio_ScoreSound : MonoBehaviour {	
	
	private bool isPlaying;
	
	private void Update () {
		if (isPlaying && State_Controller.currentState == GameState.MainMenu) {
			StopSound();
		}
	}
	
	public void StartSound () {
		isPlaying = true;
		audio.loop = true;
		audio.Play();
	}
	
	public void StopSound () {
		isPlaying = false;
		audio.loop = false;
	}
	
}
