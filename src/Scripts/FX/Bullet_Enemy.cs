/*
 * Moves an enemy bullet along its forward axis from spawn and destroys it 30 units from its
 * starting point. Touching the Player sends it a Hit message. Touching the Player, a Block or
 * Terrain spawns the smallest explosion in the bullet's color and destroys the bullet.
 */
using UnityEngine;

public class Bullet_Enemy : MonoBehaviour {
	private Vector3 direction;
	private Vector3 startPosition;
	public CColor chargeColor;
	private int chargeStrength;
	private Transform thisTransform;
	private float maxDistance = 30.0f;
	public float speed = 4.0f;
	/// <summary>
	/// Active from spawn, so unlike the player bullets no start call is needed.
	/// </summary>
	private bool isActive = true;

	void Start() {
		thisTransform = transform;
		startPosition = thisTransform.position;
	}
	void Update() {
		if(Time.timeScale == 0) {
			return;
		}
		if(isActive) {
			thisTransform.position += thisTransform.forward * speed * Time.deltaTime;

			if(Vector3.SqrMagnitude(thisTransform.position - startPosition) > maxDistance * maxDistance) {
				Destroy(gameObject);
			}
		}
	}
	private void OnTriggerEnter(Collider other) {
		string otherTag = other.transform.tag;

		if(otherTag == "Player") {
			other.SendMessage("Hit");
			CreateExplosion();
			Destroy(gameObject);
		}
		else if(otherTag == "Block" || otherTag == "Terrain") {
			CreateExplosion();
			Destroy(gameObject);
		}
	}
	private void CreateExplosion() {
		GameObject effect = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Ex_" + chargeColor + "_01"));
		effect.transform.position = thisTransform.position;
	}
}
