using UnityEngine;

// What a blast tells the enemy it pushes: how far, from where, and which blast it was.
public class VarPackPlayerPush {
	
	public float power;
	public Vector3 location;
	public int bulletID;
}
