/*
 * Rotating, growing child of the spiral that reports NPC-tagged colliders entering and leaving its
 * trigger to the parent controller.
 */
using UnityEngine;

public class Spiral_Spinner : MonoBehaviour {
	
	Transform thisTransform;
	
	public Transform thisParent;
	Spiral_Controller thisParentController;
	
	bool isGrowing= true;
	float growthRate = 1.02f;
	float spinSpeed = -720.0f;
	
	// Use this for initialization
	void Awake () {
		thisTransform = transform;
		
		// Cached in Awake, so thisParent must already be set on the prefab.
		thisParentController = thisParent.GetComponent<Spiral_Controller>();
	}
	
	public void SetStartSize(Vector3 _size){
		thisTransform.localScale = _size;
	}
	
	// Update is called once per frame
	void Update () {
		if(isGrowing){
			// Scale grows by about 102 percent per second, compounded each frame.
			thisTransform.localScale *= 1 + (growthRate  * Time.deltaTime);
		} else {
			// After StopGrowing the spin accelerates by 1000 degrees per second every second.
			spinSpeed += -1000.0f * Time.deltaTime;
			
		}
		
		thisTransform.Rotate(0.0f,0.0f,spinSpeed * Time.deltaTime, Space.Self);
	}
	
	void OnTriggerEnter(Collider _other){
		if(_other.transform.tag == "NPC"){

			thisParentController.OnSpiralEnter(_other);
		}
	}
	
	void OnTriggerExit(Collider _other){
		if(_other.transform.tag == "NPC"){
			thisParentController.OnSpiralExit(_other);
		}
	}
	
	public void StopGrowing(){
		isGrowing = false;
	}
}
