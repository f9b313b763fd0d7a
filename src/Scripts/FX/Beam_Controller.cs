/*
 * Moves a short-lived beam forward once StartBullet arms it, and destroys it after a quarter
 * second of unpaused time. When it touches an NPC it compares its color with the enemy's and
 * spawns an explosion graded by strength, with splash damage for stronger charges. It then sends
 * the enemy a BulletHit pack whose strength is raised by half. The beam is not destroyed on
 * contact, so it can strike several NPCs during its lifetime.
 */
using UnityEngine;

public class Beam_Controller : MonoBehaviour {
	private Vector3 startPosition;
	private CColor chargeColor;
	private int chargeStrength;
	private bool isActive;
	private float currentTime;
	private int bulletID;
	private bool isColorMatch;

	private float speed = 4.0f;
	private float lifeTime = 0.25f;

	void Update() {
		// Movement and aging stop while time scale is zero, so the lifetime counts only unpaused
		// time.
		if(Time.timeScale == 0) {
			return;
		}
		if(isActive) {
			transform.position += transform.forward * speed * Time.deltaTime;
			currentTime += Time.deltaTime;

			if(currentTime > lifeTime) {
				Destroy(gameObject);
			}
		}
	}
	/// <summary>
	/// Arms the beam with the color, strength and ID it carries. Travel follows the transform's own
	/// forward axis.
	/// </summary>
	public void StartBullet(Vector3 _direction, CColor _color, int _strength, int _ID) {
		startPosition = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		chargeColor = _color;
		chargeStrength = _strength;
		bulletID = _ID;
		isActive = true;
	}
	private void OnTriggerEnter(Collider other) {
		string otherTag = other.transform.tag;

		if(otherTag == "NPC") {
			// The match flag must be set before CreateExplosion runs, because it reads the flag to
			// choose between a colored explosion and a dud.
			if(other.transform.GetComponent<Enemy_Color>().GetColor() == chargeColor) {
				isColorMatch = true;
			}
			else {
				isColorMatch = false;
			}

			// The effect is placed one unit above the NPC's position rather than at the beam.
			CreateExplosion(other.transform.position + Vector3.up);
			// This uses integer truncation: strength 10 becomes 10 + 5 = 15, and strength 5
			// becomes 5 + 2 = 7.
			int newStrength = chargeStrength + (int)(chargeStrength * 0.5f);

			VarPackPlayerShot infoPack = new VarPackPlayerShot(chargeColor, newStrength, bulletID);

			other.SendMessage("BulletHit", infoPack);
		}
	}
	/// <summary>
	/// Picks a prefab by name from color and strength tier: 15 or more uses _04, 10 to 14 uses _03,
	/// 5 to 9 uses _02, and below 5 uses _01. The tiers from 5 up also spawn splash damage. White
	/// always takes the matched path. A mismatch spawns a dud at double size with no splash. The
	/// tiers use the unboosted strength.
	/// </summary>
	private void CreateExplosion(Vector3 _location) {
		GameObject effect;

		if(isColorMatch || chargeColor == CColor.White) {
			if(chargeStrength >= 15) {
				effect = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Ex_" + chargeColor + "_04"));
				effect.transform.position = _location;
				CreateSplash(_location);
			}
			else if(chargeStrength >= 10) {
				effect = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Ex_" + chargeColor + "_03"));
				effect.transform.position = _location;
				CreateSplash(_location);
			}
			else if(chargeStrength >= 5) {
				effect = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Ex_" + chargeColor + "_02"));
				effect.transform.position = _location;
				CreateSplash(_location);
			}
			else {
				effect = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Ex_" + chargeColor + "_01"));
				effect.transform.position = _location;
			}
		}
		else {
			effect = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Dud_" + chargeColor));
			effect.transform.localScale *= 2.0f;
			effect.transform.position = _location;
		}
	}
	private void CreateSplash(Vector3 _location) {
		GameObject splash = (GameObject) Instantiate(Resources.Load("Prefabs/FX/SplashDamage_" + chargeColor));
		splash.transform.position = _location;
		// The splash receives the unboosted strength and the same bullet ID as the hit.
		splash.GetComponent<SplashDamage>().StartSplash(chargeStrength, bulletID);
	}
}
