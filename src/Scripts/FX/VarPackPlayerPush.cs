/*
 * Groups a push's power, its location and a bullet number in one object.
 */
using UnityEngine;

public class VarPackPlayerPush {
	
	public float power;
	public Vector3 location;
	public int bulletID;
}
