/*
 * Expands a trigger from scale 2 to 16 over half a second once StartBlast arms it, then destroys
 * the object assigned to thisParent. Each NPC it touches is sent a PushBack pack with strength 5,
 * the blast centre and the blast's ID. The NPC also gets a small white explosion attached one unit
 * above it.
 */
using UnityEngine;

public class RadialBlast : MonoBehaviour {
	private Transform thisTransform;
	public bool isActive;
	private int bulletID;
	public GameObject thisParent;
	private float finalScale = 16.0f;
	private float pushStrength = 5.0f;
	private float tweenTime = 0.5f;

	void Start() {
		thisTransform = transform;
		thisTransform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
		iTween.Init(gameObject);
	}
	void Update() {
		if(Time.timeScale == 0) {
			return;
		}
		if(isActive) {
			iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(finalScale, finalScale, finalScale), 
				"time", tweenTime, "easeType", "easeInOutQuad", "oncomplete", "Die"));
		}
	}
	private void Die() {
		Destroy(thisParent);
	}
	public void StartBlast() {
		// One random ID is drawn per blast, from 0 to 99998 because the integer upper bound is
		// exclusive, and every push it sends shares it.
		bulletID = Random.Range(0, 99999);
		isActive = true;
	}
	private void OnTriggerEnter(Collider other) {
		if(other.transform.tag == "NPC") {
			VarPackPlayerPush infoPack = new VarPackPlayerPush();
			infoPack.power = pushStrength;
			infoPack.location = thisTransform.position;
			infoPack.bulletID = bulletID;
			other.SendMessage("PushBack", infoPack);

			GameObject effect = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Ex_White_01"));
			// Parenting the effect to the NPC makes it follow the NPC as it moves.
			effect.transform.parent = other.transform;
			effect.transform.localPosition = Vector3.up;
		}
	}
}
