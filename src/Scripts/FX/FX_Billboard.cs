/*
 * Each frame, turns this object to face the position of the object tagged MainCamera, which is
 * found once at start.
 */
using UnityEngine;

public class FX_Billboard : MonoBehaviour {
	private Transform thisTransform;
	private Transform mainCamera;

	void Start() {
		thisTransform = GetComponent<Transform>();
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
	}
	void Update() {
		thisTransform.LookAt(mainCamera.position);
	}
}
