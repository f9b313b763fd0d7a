/*
 * Pushes NPCs with a blast that moves forward and widens as it goes. Its range, width and push
 * power scale with the charge passed to StartBlast. Each frame it moves, stretches and fades over
 * the last quarter of its range. It is destroyed past its range or once it has touched more than
 * one Block.
 */
using UnityEngine;

public class Blast_Controller : MonoBehaviour {
	private Vector3 direction;
	private Vector3 startPosition;
	private float power;
	private bool isActive;
	private Transform thisTransform;
	private int numOfBlocks;
	private float maxDistance = 5.0f;
	private float maxScale = 5.0f;
	private float speed = 9.0f;
	private float thisAlpha = 1.0f;
	
	void Start() {
		thisTransform = transform;
		startPosition = thisTransform.position;
	}
	void Update() {
		if(Time.timeScale == 0) {
			return;
		}
		// A single Block contact does not end the blast; a second one does.
		if(numOfBlocks > 1) {
			Destroy(gameObject);
		}
		if(isActive) {
			float distanceFromStart = (thisTransform.position - startPosition).magnitude;

			if(distanceFromStart > maxDistance * 0.75f) {
				// With maxDistance 5, fading starts at 3.75, where alpha drops to (5 - 3.75) × 0.1
				// = 0.125, and it reaches 0 at distance 5.
				thisAlpha = (maxDistance - distanceFromStart) * 0.1f;
				GetComponentInChildren<Renderer>().material.color = new Color(1.0f, 1.0f, 1.0f, thisAlpha);
			}
			thisTransform.position += thisTransform.forward * speed * Time.deltaTime;

			// Width grows three units per second and depth one unit per second until width reaches
			// maxScale.
			if(thisTransform.localScale.x < maxScale) {
				thisTransform.localScale = 
					new Vector3(thisTransform.localScale.x + (3.0f * Time.deltaTime),
					thisTransform.localScale.y, 
					thisTransform.localScale.z + Time.deltaTime); 
			}

			if(distanceFromStart > maxDistance) {
				Destroy(gameObject);	
			}
		}
	}
	public void StartBlast(float _charge) {
		// For example, a charge of 4 gives a range of 3, a maximum width of 6 and a push power of
		// 2.
		maxDistance = 1.0f + (_charge * 0.5f);
		maxScale = 4.0f + (_charge * 0.5f);
		power = 1.0f + (_charge * 0.25f);
		isActive = true;
	}
	void OnTriggerEnter(Collider other) {
		if(other.transform.tag == "NPC") {
			VarPackPlayerPush infoPack = new VarPackPlayerPush();
			infoPack.power = power;
			// Here the pack's location holds the blast's forward direction, not a position.
			infoPack.location = thisTransform.forward;

			other.SendMessage("PushBack", infoPack);
		}
		else if(other.transform.tag == "Block") {
			numOfBlocks++;
		}
	}
}
