/*
 * Trigger on the spiral's core that forwards every collision to the parent Spiral_Controller's
 * OnBulletEnter; thisParent must be assigned before Start.
 */
using UnityEngine;

public class Spiral_Core : MonoBehaviour {
	
	Transform thisTransform;
	
	public Transform thisParent;
	Spiral_Controller thisParentController;
	
	// Use this for initialization
	void Start () {
	thisTransform = transform;
	thisParentController = thisParent.GetComponent<Spiral_Controller>();
	}
	
	void OnTriggerEnter(Collider _other){
		thisParentController.OnBulletEnter(_other);
	}
}
