/*
 * Keeps the camera pitched down by yAngle degrees, with no yaw or roll, at distance units back
 * from a look-at point. Each LateUpdate first copies the followed transform's position, if one is
 * set, then places the camera. JumpToLookAtPoint drops the target and places the camera at once.
 */
using UnityEngine;

public class Camera_FixedFollow : MonoBehaviour {
	
	private Transform lookAtTarget;
	private Vector3 lookAtPoint = Vector3.zero;
	private float distance = 20.0f;
	private float yAngle = 35.0f;
	
	void LateUpdate(){
		if(lookAtTarget != null){
			lookAtPoint = lookAtTarget.position;
		}
		PlaceCamera();
	}
	
	public void SetYAngle(float _angle){
		yAngle = _angle;
	}
	
	public void JumpToLookAtPoint(Vector3 _point, float _distance){
		lookAtTarget = null;
		lookAtPoint = _point;
		distance = _distance;
		PlaceCamera();
	}
	
	public void SetLookAtTarget(Transform _target, float _distance){
		lookAtTarget = _target;
		distance = _distance;
	}
	
	void PlaceCamera(){
		// tilt down by the angle, then back off along the view
		transform.rotation = Quaternion.Euler(yAngle, 0.0f, 0.0f);
		// With the defaults of 35 degrees and 20 units, the camera sits about 11.5 above the point
		// and 16.4 behind it along z.
		transform.position = lookAtPoint - transform.forward * distance;
	}
}
