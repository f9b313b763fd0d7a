/*
 * Drives the child Animator's bool parameters for shooting, hurt, dying, blasting, moving and
 * posing. Short actions set a bool and clear it after 0.1 s through a coroutine. A blast waits in
 * Update until the base layer reaches the Blast_End state, then raises hasBlasted for 0.2 s. Once
 * dying finishes, Update re-applies the dead pose every frame; PoseAnimation stops Update entirely
 * until ResumeAnimation.
 */
using UnityEngine;
using System.Collections;

public class Player_Animator : MonoBehaviour {
	
	private Animator			thisAnimator;
	private Player_Controller	thisController;
	
	/// <summary>
	/// A full-path hash, which is what nameHash returns at the blast check; being static, it is
	/// shared by all instances.
	/// </summary>
	private static int blast2State;
	
	public bool hasBlasted;
	private bool isBlasting;
	private bool isDead;
	private bool isPosing;
	
	void Start()
	{
		thisController = transform.GetComponent<Player_Controller>();
		thisAnimator = transform.GetComponentInChildren<Animator>();
		
		// Layer 1 blends at half weight over the base layer.
		thisAnimator.SetLayerWeight(1, 0.5f);
		
		blast2State = Animator.StringToHash("Base Layer.Blast_End");
	}
	
	void Update()
	{
		if(isPosing)
			return;
			
		// The isDead field is only ever set true in this class, so from then on only posing stops
		// this per-frame reset.
		if(isDead)
		{
			thisAnimator.SetBool("isPosing", true);
			
			thisAnimator.SetBool("isShooting", false);
			thisAnimator.SetBool("isBlasting", false);
			thisAnimator.SetBool("isHurt", false);
			thisAnimator.SetBool("isDying", false);
			thisAnimator.SetBool("isDead", true);
			
			thisAnimator.SetBool("isMoving", false);
		}
		else if(isBlasting)
		{
			// Checked every frame while isBlasting. Clearing isBlasting right away keeps
			// WaitForBlast from starting more than once per blast.
			if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == blast2State)
			{
				hasBlasted = true;
				isBlasting = false;
				StartCoroutine(WaitForBlast(0.2f));	
			}
		}
	}
	
	public void PoseAnimation()
	{
		thisAnimator.SetBool("isPosing", true);
		
		thisAnimator.SetBool("isShooting", false);
		thisAnimator.SetBool("isBlasting", false);
		thisAnimator.SetBool("isHurt", false);
		thisAnimator.SetBool("isDying", false);
		thisAnimator.SetBool("isDead", false);
		
		thisAnimator.SetBool("isMoving", false);
		
		isPosing = true;
	}
	
	public void ResumeAnimation()
	{
		isPosing = false;
		
		thisAnimator.SetBool("isPosing", false);
		
		thisAnimator.SetBool("isShooting", false);
		thisAnimator.SetBool("isBlasting", false);
		thisAnimator.SetBool("isHurt", false);
		thisAnimator.SetBool("isDying", false);
		thisAnimator.SetBool("isDead", false);
		
		thisAnimator.SetBool("isMoving", false);
	}
	
	public void ShootAnimation()
	{
		thisAnimator.SetBool("isShooting", true);
		
		StartCoroutine(WaitForShot(0.1f));
	}
	
	public void BlastAnimation()
	{
		thisAnimator.SetBool("isBlasting", true);
		
		isBlasting = true;
	}
	
	public void HurtAnimation()
	{
		thisAnimator.SetBool("isHurt", true);
		
		StartCoroutine(WaitForHurt(0.1f));
	}
	
	public void DieAnimation()
	{
		thisAnimator.SetBool("isDying", true);
		
		StartCoroutine(WaitForDead(0.1f));
	}
	
	public void SetMoveAnimation(bool _isMoving, float _turnAngle)
	{
		thisAnimator.SetBool("isMoving", _isMoving);
		thisAnimator.SetFloat("turnAngle", _turnAngle);
	}
	
	/// <summary>
	/// WaitForSeconds uses scaled time, so these resets stall while Time.timeScale is 0.
	/// </summary>
	IEnumerator WaitForShot(float _time)
	{
		yield return new WaitForSeconds(_time);
		
		thisAnimator.SetBool("isShooting", false);
	}

	IEnumerator WaitForBlast(float _time)
	{
		yield return new WaitForSeconds(_time);
		
		thisAnimator.SetBool("isBlasting", false);
		hasBlasted = false;
	}
	
	IEnumerator WaitForHurt(float _time)
	{
		yield return new WaitForSeconds(_time);
		
		thisAnimator.SetBool("isHurt", false);
	}
	
	IEnumerator WaitForDead(float _time)
	{
		yield return new WaitForSeconds(_time);
		
		thisAnimator.SetBool("isDying", false);
		thisAnimator.SetBool("isDead", true);
		isDead = true;
	}
}
