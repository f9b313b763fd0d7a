/*
 * Raises and lowers a spike gate through the isUp flag on the child Animator. Each change plays a
 * one-shot clip and spawns a ConeFlash effect at the gate. Awake starts the gate in the lowered
 * state.
 */
using UnityEngine;

public class Gate_Spike : MonoBehaviour {
	Animator thisAnimator;

	public AudioClip gateAudioOne;
	public AudioClip gateAudioTwo;

	void Awake() {
		thisAnimator = transform.GetComponentInChildren<Animator>();
		thisAnimator.SetBool("isUp", false);
	}
	public void RaiseGate() {
		AddEffect();
		thisAnimator.SetBool("isUp", true);
		audio.PlayOneShot(gateAudioTwo);
	}
	public void LowerGate() {
		AddEffect();
		thisAnimator.SetBool("isUp", false);
		audio.PlayOneShot(gateAudioOne);
	}
	public void AddEffect() {
		GameObject effect = (GameObject) Instantiate(Resources.Load("Prefabs/FX/ConeFlash"));
		effect.transform.position = transform.position;
	}
}
