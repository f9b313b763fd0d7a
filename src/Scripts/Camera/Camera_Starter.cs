/*
 * At start, adds a Camera_FixedFollow component to the object named Main Camera if it does not
 * already have one.
 */
using UnityEngine;

public class Camera_Starter : MonoBehaviour {
	void Start () {
		GameObject thisCam = GameObject.Find("Main Camera");

		if(thisCam.GetComponent<Camera_FixedFollow>() == null) {
			Debug.Log("Yooop");
			thisCam.AddComponent("Camera_FixedFollow");	
		}
	}
}
