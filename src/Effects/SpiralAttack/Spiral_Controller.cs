/*
 * Drives a spiral projectile. StartBullet launches it, and Update then pushes it forward at a
 * speed that keeps rising. A repeating coroutine pulses damage into each NPC collider that the
 * child spiral reports as overlapping. Child trigger components call in through OnBulletEnter,
 * OnSpiralEnter and OnSpiralExit. The object is destroyed at once past maxDistance, or 0.75 s
 * after the core hits an NPC, block or terrain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Spiral_Controller : MonoBehaviour {
	
	Transform thisTransform;
	Vector3 startPosition;
	
		/// <summary>
		/// Colliders currently inside the spiral; filled and emptied only by the spinner's trigger
		/// callbacks.
		/// </summary>
		List<Collider> hitEnemies = new List<Collider>();
	CColor chargeColor;
	int chargeStrength;
		
	bool isActive;
	int bulletID;
	
	/// <summary>
	/// Set by CheckHits and read by CreateExplosion, so an impact explosion uses whatever the last
	/// pulse left here (false before any pulse).
	/// </summary>
	bool isColorMatch;
	
	bool isHit;
	
	float maxDistance = 30.0f;
	float speed = 7.0f;
	
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale == 0){
			return;
		}
		if(isActive && !isHit){
		// Each frame multiplies speed by 1 + 3·deltaTime, roughly e^(3t) growth: from 7 it doubles
		// in about 0.23 s.
		speed *= 1 + 3 * Time.deltaTime;
		thisTransform.position += thisTransform.forward * speed * Time.deltaTime;
		
		// Compares squared distances, so the 30-unit limit is checked against 900.
		if(Vector3.SqrMagnitude(thisTransform.position-startPosition) > (maxDistance *maxDistance)){
		Destroy(gameObject);
		}
		}
	}
	
	public void StartBullet(Vector3 _direction, CColor _color, int _strength, int _ID){
		
		thisTransform = transform;
		startPosition = new Vector3(thisTransform.position.x, thisTransform.position.y, thisTransform.position.z);
		chargeColor = _color;
		chargeStrength = _strength;
		bulletID = _ID;
		isActive = true;
		// Strength 10 gives 1.5 + 1.5 = 3.0, sent as a uniform start scale to the child named
		// Spiral.
		float thisStartSize = 1.5f + (_strength * 0.15f) ;
		
		Vector3 thisStartSizeVector = new Vector3(thisStartSize, thisStartSize, thisStartSize);
		thisTransform.FindChild("Spiral").SendMessage("SetStartSize", thisStartSizeVector);
		
		// First pulse after 0.15 s; WaitToHitEnemies reschedules itself for as long as the object
		// lives.
		StartCoroutine(WaitToHitEnemies(0.15f));
	}
	
	public void OnBulletEnter(Collider _other){
		// Only the first impact counts; later entries are ignored.
		if(isHit){
			return;
		}
		string thisTag = _other.transform.tag;
		if(thisTag == "NPC" || thisTag == "Block" || thisTag == "Terrain"){
			CreateExplosion(thisTransform.position);
			isHit = true;
			thisTransform.FindChild("Spiral").SendMessage("StopGrowing");
			StartCoroutine(WaitToDisappear(0.75f));			
		}	
	}
	
	public void OnSpiralEnter(Collider _other){
		// Duplicates are skipped, so each collider is pulsed at most once per tick.
		bool isNewColider = true;
		foreach(Collider thisCollider in hitEnemies){
			if(thisCollider == _other){
				isNewColider = false;
			}
		}
		if(isNewColider){
			hitEnemies.Add(_other);
		}
	}
	
	public void OnSpiralExit(Collider _other){
		bool isInList = false;
		foreach(Collider thisCollider in hitEnemies){
			if(thisCollider == _other){
				isInList = true;
			}
		}
		if(isInList){
			hitEnemies.Remove(_other);
		}
	}
	
	void CheckHits(){
		foreach(Collider thisCollider in hitEnemies){
			// Destroyed enemies leave null entries, which are skipped but stay in the list.
			if(thisCollider != null){
			if(thisCollider.transform.GetComponent<Enemy_Color>().GetColor() == chargeColor){
				isColorMatch = true;
			} else {
				isColorMatch = false;
			}
			CreateExplosion(thisCollider.transform.position + Vector3.up);
			// Half the charge, truncated: strength 5 deals 2, strength 1 deals 0.
			int newStength = (int)(chargeStrength * 0.5f);
			// A fresh ID per hit keeps the enemy's repeat-ID check from discarding later pulses.
			bulletID++;
			VarPackPlayerShot newShot = new VarPackPlayerShot(chargeColor, newStength, bulletID); 
			thisCollider.SendMessage("BulletHit", newShot);
			}
		}	
	}
	
	void CreateExplosion(Vector3 _location){
		
		GameObject thisParticleEffect;
		// White always counts as a match. Strength 15+ loads _04, 10–14 _03, 5–9 _02, else _01; a
		// mismatch loads the Dud effect at double scale.
		if(isColorMatch || chargeColor == CColor.White){
			if(chargeStrength >= 15){
			thisParticleEffect = (GameObject)Instantiate(Resources.Load("Prefabs/FX/Ex_" + chargeColor + "_04"));			
			thisParticleEffect.transform.position = _location;
			}else if(chargeStrength >= 10){
			thisParticleEffect = (GameObject)Instantiate(Resources.Load("Prefabs/FX/Ex_" + chargeColor + "_03"));
			thisParticleEffect.transform.position = _location;
			}else if(chargeStrength >= 5){
			thisParticleEffect = (GameObject)Instantiate(Resources.Load("Prefabs/FX/Ex_" + chargeColor + "_02"));
			thisParticleEffect.transform.position = _location;
			}else {
			thisParticleEffect = (GameObject)Instantiate(Resources.Load("Prefabs/FX/Ex_" + chargeColor + "_01"));
			thisParticleEffect.transform.position = _location;
			}
		} else {
			thisParticleEffect = (GameObject)Instantiate(Resources.Load("Prefabs/FX/Dud_" + chargeColor));
			thisParticleEffect.transform.localScale *= 2.0f;
			thisParticleEffect.transform.position = _location;
		}
	}
	
	IEnumerator WaitToHitEnemies(float _time){
		yield return new WaitForSeconds(_time);
		CheckHits();
		StartCoroutine(WaitToHitEnemies(0.15f));
	}
	
	IEnumerator WaitToDisappear(float _time){
		yield return new WaitForSeconds(_time);
		Destroy(gameObject);
	}
}
