/*
 * Grows this object to scale 6 with a linear half-second tween and destroys it when the tween
 * completes.
 */
using UnityEngine;

public class FX_CircleExpand : MonoBehaviour {
	private Transform thisTransform;
	private float thisAlpha = 1.0f;
	private float finalScale = 6.0f;

	void Start() {
		thisTransform = transform;
		iTween.Init(gameObject);
	}
	void Update() {
		if(thisTransform.localScale.x > finalScale * 0.75f) {
			// Alpha falls one unit per second once width passes 6 × 0.75 = 4.5.
			thisAlpha -= Time.deltaTime;
			renderer.material.color = new Color(1.0f, 1.0f, 1.0f, thisAlpha);
		}
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(finalScale, finalScale, finalScale), 
			"time", 0.5f, "easeType", "linear", "oncomplete", "Die"));
	}
	private void Die() {
		Destroy(gameObject);
	}
}
