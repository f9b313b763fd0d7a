/*
 * Debug helper that spawns the FX prefab named by effect at this object's position when the A key
 * is released.
 */
using UnityEngine;

public class Test_Effect : MonoBehaviour {

	public string effect;
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp("a")){
		GameObject thisParticleEffect = (GameObject)Instantiate(Resources.Load("Prefabs/FX/" + effect));			
		thisParticleEffect.transform.position = transform.position;
		
		}
		
	}
}
