/*
 * Stretches this object's Y scale from 0.3 toward endScale at multiplier units per second, then
 * destroys it. With the defaults of 1.3 and 1.5 this takes about two thirds of a second.
 */
using UnityEngine;

public class SigilFlash : MonoBehaviour {
	private Transform thisTransform;
	private float currentScale = 0.3f;
	public float endScale = 1.3f;
	public float multiplier = 1.5f;

	void Start () {
		thisTransform = GetComponent<Transform>();
		thisTransform.localScale = new Vector3(1.0f, currentScale, 1.0f);
	}
	void Update () {
		if(currentScale < endScale) {
			currentScale += Time.deltaTime * multiplier;
			thisTransform.localScale = new Vector3(1.0f, currentScale, 1.0f);
		}
		else {
			Destroy(thisTransform.gameObject);
		}
	}
}
