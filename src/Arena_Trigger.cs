/*
 * Sends StartArena to parentObject the first time an object tagged "Player" enters this trigger,
 * then destroys the trigger.
 */
using UnityEngine;

public class Arena_Trigger : MonoBehaviour {
	
	public GameObject parentObject;
	
	public void OnTriggerEnter(Collider _other) {
		
		if (_other.transform.tag == "Player") {
			parentObject.SendMessage ("StartArena");
			Destroy (gameObject);
		} else {
			// failsafe
		}
	}
}
