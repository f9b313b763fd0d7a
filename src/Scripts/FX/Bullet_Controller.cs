/*
 * Flies a player bullet forward at increasing speed once StartBullet arms it, and removes it 30
 * units from its start. Hitting an NPC compares colors, spawns an explosion, sends the NPC a
 * BulletHit pack and destroys the bullet. Hitting a Block or Terrain counts as a mismatch and only
 * explodes. Explosion size follows strength tiers. Stronger shots spawn splash damage, including
 * mismatched ones of strength 5 or more.
 */
using UnityEngine;

public class Bullet_Controller : MonoBehaviour {
	private Vector3 startPosition;
	private CColor chargeColor;
	private int chargeStrength;
	private bool isActive;
	private float maxDistance = 30.0f;
	private float speed = 5.0f;
	private int bulletID;
	private bool isColorMatch;
	private Transform thisTransform;

	void Update() {
		if(Time.timeScale == 0) {
			return;
		}
		if(isActive) {
			// Speed is multiplied by 1 + 3·dt each frame. At 60 fps that is 5% per frame, about
			// 1.05^60 ≈ 19 times per second of flight.
			speed *= 1.0f + (3.0f * Time.deltaTime);
			thisTransform.position += thisTransform.forward * speed * Time.deltaTime;

			// Squared distances avoid a square root; the limit is 30 × 30 = 900.
			if(Vector3.SqrMagnitude(thisTransform.position - startPosition) > maxDistance * maxDistance) {
				Destroy(gameObject);
			}
		}
	}
	public void StartBullet(Vector3 _direction, CColor _color, int _strength, int _ID) {
		// The transform is cached here rather than in Start, and Update and the effect methods
		// read it. Update moves the bullet only after this call has set isActive.
		thisTransform = transform;
		startPosition = new Vector3(thisTransform.position.x, thisTransform.position.y, thisTransform.position.z);
		chargeColor = _color;
		chargeStrength = _strength;
		bulletID = _ID;
		isActive = true;
	}
	private void OnTriggerEnter(Collider other) {
		string otherTag = other.transform.tag;

		if(otherTag == "NPC") {
			if(other.transform.GetComponent<Enemy_Color>().GetColor() == chargeColor) {
				isColorMatch = true;
			}
			else {
				isColorMatch = false;
			}

			CreateExplosion();

			// Unlike the beam, the pack carries the unmodified strength.
			VarPackPlayerShot infoPack = new VarPackPlayerShot(chargeColor, chargeStrength, bulletID);

			other.SendMessage("BulletHit", infoPack);
			Destroy(gameObject);
		}
		else if(otherTag == "Block" || otherTag == "Terrain") {
			// Scenery never counts as a match, so any non-White bullet makes a dud here.
			isColorMatch = false;
			CreateExplosion();
			Destroy(gameObject);
		}
	}
	/// <summary>
	/// Tiers: 15 or more gives _04, 10 or more gives _03, 5 or more gives _02, and anything else
	/// gives _01. White always takes the matched path.
	/// </summary>
	private void CreateExplosion() {
		GameObject effect;

		if(isColorMatch || chargeColor == CColor.White) {
			if(chargeStrength >= 15) {
				effect = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Ex_" + chargeColor + "_04"));
				effect.transform.position = thisTransform.position;
				CreateSplash();
			}
			else if(chargeStrength >= 10) {
				effect = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Ex_" + chargeColor + "_03"));
				effect.transform.position = thisTransform.position;
				CreateSplash();
			}
			else if(chargeStrength >= 5) {
				effect = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Ex_" + chargeColor + "_02"));
				effect.transform.position = thisTransform.position;
				CreateSplash();
			}
			else {
				effect = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Ex_" + chargeColor + "_01"));
				effect.transform.position = thisTransform.position;
			}
		}
		else {
			effect = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Dud_" + chargeColor));
			effect.transform.localScale *= 2.0f;
			effect.transform.position = thisTransform.position;

			// Mismatched shots of strength 5 or more still spawn splash damage; the beam's dud
			// path has no such branch.
			if(chargeStrength >= 5) {
				CreateSplash();
			}
		}
	}
	private void CreateSplash() {
		GameObject splash = (GameObject) Instantiate(Resources.Load("Prefabs/FX/SplashDamage_" + chargeColor));
		splash.transform.position = thisTransform.position;
		splash.GetComponent<SplashDamage>().StartSplash(chargeStrength, bulletID);
	}
}
