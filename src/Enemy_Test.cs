using UnityEngine;

public class Enemy_Test : MonoBehaviour {

    private Animator thisAnimator;

	// Use this for initialization
	void Start () {
        // Throws in Start if neither this object nor a child has an Animator.
        thisAnimator = transform.GetComponentInChildren<Animator>();
        thisAnimator.SetBool("isAttacking", true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
