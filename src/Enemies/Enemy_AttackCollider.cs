/*
 * Trigger flag that is true while a Player-tagged collider overlaps; enemies poll it to decide
 * when to attack.
 */
using UnityEngine;

public class Enemy_AttackCollider : MonoBehaviour {
	
	public bool isInRange;
	
	void OnTriggerEnter(Collider _other){
		if(_other.transform.tag == "Player"){
			isInRange = true;
		}
	}
	
	void OnTriggerExit(Collider _other){
		if(_other.transform.tag == "Player"){
			isInRange = false;
		}
	}
}
