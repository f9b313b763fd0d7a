/*
 * Pulses this object from scale 1 up to 2.2 and back, using two eased 0.3-second tweens, then
 * destroys it. The Shrink callback fires when the first tween completes and flips isGrowing, so
 * Update switches to the shrinking tween. That tween's completion calls Done. No tween is
 * requested while time scale is zero.
 */
using UnityEngine;

public class GateFlash : MonoBehaviour {
	private Transform thisTransform;
	public bool isActive;
	private float startScale = 1.0f;
	private float finalScale = 2.2f;
	private float tweenTime = 0.3f;
	private bool isGrowing = true;

	void Start() {
		thisTransform = transform;
		thisTransform.localScale = new Vector3(startScale, startScale, startScale);
		iTween.Init(gameObject);
	}
	void Update () {
		if(Time.timeScale == 0) {
			return;
		}
		if(isGrowing) {
			iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(finalScale, finalScale, finalScale), 
				"time", tweenTime, "easeType", "easeInOutQuad", "oncomplete", "Shrink"));
		}
		else {
			iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(startScale, startScale, startScale), 
				"time", tweenTime, "easeType", "easeInOutQuad", "oncomplete", "Done"));
		}
	}
	private void Shrink() {
		isGrowing = false;
	}
	private void Done() {
		Destroy(gameObject);
	}
}
