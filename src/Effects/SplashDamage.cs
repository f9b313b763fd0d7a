/*
 * Expanding damage area: StartSplash sizes it from a charge, Update tweens it to that size, and it
 * destroys itself when the tween completes.
 */
using UnityEngine;

public class SplashDamage : MonoBehaviour {

	int bulletID;
	
	public bool isActive;
	
	public CColor chargeColor = CColor.None;
	float finalScale = 6.0f;
	int damageCharge = 1;
	
	// Use this for initialization
	void Start () {
		iTween.Init(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale == 0)
			return;
		if(isActive){
			
		// Issues the 0.5 s linear scale tween each frame while active; its oncomplete callback is
		// Die.
		iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(finalScale,finalScale,finalScale), "time", 0.5f, "easeType", "linear", "oncomplete", "Die"));
		}
	}
	
	void Die(){
		
		Destroy(gameObject);
	}
	
	public void StartSplash(int thisCharge, int _ID){
		
		bulletID = _ID;
		// Charge 4 gives final scale 6.8 and damage 2; charge 1 gives damage 0, raised to 1 below.
		finalScale = 4.0f + (thisCharge * 0.7f);
		damageCharge = (int)(thisCharge * 0.5f);
		if(damageCharge <= 0){
			damageCharge = 1;
		}
		isActive = true;
	}
	
	void OnTriggerEnter(Collider other){
		if(other.transform.tag == "NPC"){
			// Only enemies of the same color are damaged, unless the charge is White.
			if(other.transform.GetComponent<Enemy_Color>().GetColor() == chargeColor || chargeColor == CColor.White){
			VarPackPlayerShot shot = new VarPackPlayerShot(chargeColor,damageCharge,bulletID);
			
				other.SendMessage("BulletHit", shot);
			}
		
		}
	}
}
