/*
 * Widens this object on X and Z from 0.3 toward endScale at multiplier units per second. It then
 * hides every child renderer instead of destroying the object.
 */
using UnityEngine;

public class SigilFlash_2 : MonoBehaviour {
	private Transform thisTransform;
	private float currentScale = 0.3f;
	public float endScale = 1.3f;
	public float multiplier = 1.5f;
	private bool hasDisappeared = false;

	void Start () {
		thisTransform = GetComponent<Transform>();
		thisTransform.localScale = new Vector3(currentScale, 1.0f, currentScale);
	}
	void Update () {
		if(currentScale < endScale) {
			currentScale += Time.deltaTime * multiplier;
			thisTransform.localScale = new Vector3(currentScale, 1.0f, currentScale);
		}
		else if (!hasDisappeared){
			Renderer[] children = GetComponentsInChildren<Renderer>();	
			foreach(Renderer child in children) {
				child.enabled = false;
			}
			
			hasDisappeared = true;
		}
	}
}
