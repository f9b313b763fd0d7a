using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Ranged caster that takes a new random mask color after every non-lethal hit, so the color the
/// player must shoot keeps changing.
/// </summary>
public class Enemy_Masked_Controller: MonoBehaviour {
	
	/* MEMBER VARIABLES */
	private Animator thisAnimator;
	private CharacterController thisController;
	private Transform thisTransform;
	private float dieTime = 0.75f;
	public CColor thisColor = CColor.None;
	public int health;
	public float speed;
	private float hitDistance = 8f;
	private int sceneryMask = 1<<10;
	private Transform thisTarget;
	private Vector3 targetDirection;
	private Vector3 moveDirection;
	private Vector3 avoidDirection;
	public Transform gunBarrel;
	private float lastTimeCheck;
	private int lastBulletID;
	public int enemyLevel;
	private float pushTime = 1f;
	private float pushDistance;
	private Vector3 pushDirection;
	private bool isActive;
	private bool isShootRoutine;
	private bool inRange;
	private bool hasAvoidDirection;
	private EnemyState currentState;
	/// <summary>
	/// Rebuilt on every ChangeColor, holding every color except the current one.
	/// </summary>
	public List<CColor> possibleColors = new List<CColor>();
	private float addHitDelay;
	private int NumOfHits;
	
	// Animation states to track without bools
	private int hurtState;
	private int dieState;
	private int shoot02State;
	private int shoot03State;
	
	// Sound and mask references
	public AudioClip attack01;
	public Transform thisRedMask;
	public Transform thisBlueMask;
	public Transform thisGreenMask;
	public Transform thisPurpleMask;
	public Transform thisBody;
	
	void Awake() {
		thisAnimator = transform.GetComponentInChildren<Animator>();
		// Shows the mask for the inspector color at once. None falls through to the green mask.
		SortMasks();
		hurtState = Animator.StringToHash("Base Layer.Hurt");
		dieState = Animator.StringToHash("Base Layer.Die");
		shoot02State = Animator.StringToHash("Base Layer.AttackHold");
		shoot03State = Animator.StringToHash("Base Layer.AttackEnd");
	}
	void Update() {
		// Pause functionality
		if(Time.timeScale == 0) {
			return;
		}
		
		// Backup for finding the player on instantiation
		if(thisTarget == null && GameObject.FindGameObjectWithTag("Player") != null) {
			thisTarget = GameObject.FindGameObjectWithTag("Player").transform;
		}
		
		// SPECIAL CHECK: On death, moves upward and floats away in X seconds
		if(currentState == EnemyState.Dead) {
			if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == dieState) {
				thisAnimator.SetBool("isDying", false);
			}
			thisTransform.position += Vector3.up * (.5f * Time.deltaTime);
			dieTime -= Time.deltaTime;
			if(dieTime <= 0) {
				Destroy(gameObject);
			}
			return;
		}
		
		// Lets character move after spawning in
		if(isActive && thisTarget != null) {
			// Stops the attack and can move
			if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == hurtState) {
				thisAnimator.SetBool("isHurt", false);
			}
			else if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == shoot03State) {
				thisAnimator.SetBool("isAttacking", false);
			}
			
			// Squared distance against 8 squared (64).
			float distance = Vector3.SqrMagnitude(thisTransform.position - thisTarget.position);
			
			// Starts behaviors when player is close enough
			if(distance < hitDistance*hitDistance) {
				inRange = true;
			}
			else {
				inRange = false;
			}
			
			// Handles combat, before it can move
			if(currentState == EnemyState.Pushed) {
				MovePush();
			}
			// Attacking
			else if(inRange) {
				// Being in range forces Aiming every frame, so the enemy stops walking while the
				// player is within 8 units.
				thisAnimator.SetBool("isAiming", true);
				currentState = EnemyState.Aiming;
				Aim();
			}
			else if(currentState != EnemyState.Pushed) {
				thisAnimator.SetBool("isAiming", false);
				
				// Prevents movement while dead
				if(currentState != EnemyState.Dead) {
					currentState = EnemyState.Moving;
				}
				Move();
			}
			else {
				thisAnimator.SetBool("isAiming", false);
			}
		}
		
		// Repeated hit delay
		if(addHitDelay > 0) {
			addHitDelay -= Time.deltaTime;
		}
	}
	
	// Aim behavior
	private void Aim() {
		if(currentState == EnemyState.Aiming) {
			targetDirection = thisTarget.position - thisTransform.position;
			targetDirection = new Vector3(targetDirection.x, 0, targetDirection.z).normalized;
			thisTransform.forward = Vector3.RotateTowards(thisTransform.forward, targetDirection, 70f*Time.deltaTime*Mathf.Deg2Rad, 1000f);
			if(!isShootRoutine) {
				StartCoroutine("WaitToShoot", 1.5f);
				isShootRoutine = true;
			}
		}
	}
	
	// Shoot bullet 
	private void Shoot() {
		// Fires only from AttackHold; otherwise Aim starts another 1.5 s wait.
		if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash != shoot02State) {
			return;
		}
		audio.PlayOneShot(attack01);
		thisAnimator.SetBool("isAttacking", true);
		// The projectile is delayed 0.1 s to line up with the attack animation.
		StartCoroutine("WaitToAddProjectile", 0.1f);
	}
	
	// Standard movement with avoidence
	private void Move() {
		// Height is pinned at 0.1, lower than the general enemy's 0.2.
		thisTransform.position = new Vector3(thisTransform.position.x, 0.1f, thisTransform.position.z);
		
		targetDirection = thisTarget.position - thisTransform.position;
		targetDirection = new Vector3(targetDirection.x, 0, targetDirection.z).normalized;
		RaycastHit hit;
		if(Physics.SphereCast(thisTransform.position + Vector3.up, 0.3f, targetDirection, out hit, 3f, sceneryMask)) {
			// Fixes ray trace when walking parallel to an obstacle and picks a new direction
			if(!hasAvoidDirection	|| Time.time - lastTimeCheck > 1f ) {
				ChooseDirection();
				lastTimeCheck = Time.time;
				hasAvoidDirection = true;
			}
			moveDirection = avoidDirection;
		}
		else {
			moveDirection = targetDirection;
			hasAvoidDirection = false;
		}
		
		// Movement execution
		thisTransform.forward = Vector3.RotateTowards(thisTransform.forward, moveDirection, 90f*Time.deltaTime*Mathf.Deg2Rad, 1000f);
		thisController.Move(thisTransform.forward*(speed*Time.deltaTime));
	}
	private void ChooseDirection() {
		// Primary reference direction
		avoidDirection = targetDirection;
		float angleVar = 5f;
		RaycastHit hit;
		do {
			// Trim until you have a valid direction
			avoidDirection = Quaternion.Euler(0f, angleVar, 0f) * avoidDirection;
			angleVar *= -1.5f;
		}
		// Picks clockwise first, then counter, to avoid permanent lock
		while(Physics.SphereCast(thisTransform.position+Vector3.up, 0.3f, avoidDirection, out hit, 2f, sceneryMask) && Mathf.Abs(angleVar) < 360f);
	}
	
	// Sets stats and intanciation location
	public void Spawn(float _speedMultiplier) {
		speed *= _speedMultiplier;
		// Spawn must run before the enemy acts, because thisController and thisTransform are
		// assigned only here.
		thisController = GetComponent<CharacterController>();
		thisTransform = GetComponent<Transform>();
		// Replaces the inspector color with a different random one. With None, any of the four can
		// be chosen.
		ChangeColor();
		// The spawn effect is loaded after the color change, so it matches the new color.
		GameObject newFX = (GameObject)Instantiate(Resources.Load("Prefabs/FX/Spawn" + thisColor.ToString()));
		newFX.transform.position = thisTransform.position;
		StartCoroutine(WaitToStart(1f));
	}
	
	// Recieves hit from bullets, as opposed to sword hits
	void BulletHit(VarPackPlayerShot theseStats) {
		if(theseStats.bulletID == lastBulletID) {
			return;
		}
		
		// Works the states
		lastBulletID = theseStats.bulletID;
		if(theseStats.chargeColor == thisColor || theseStats.chargeColor == CColor.White) {
			Hurt(theseStats.chargeStrength);
		}
	}
	
	// Recieved Hit from push shot
	void PushBack(VarPackPlayerPush _theseStats) {
		if(currentState == EnemyState.Dead) {
			return;
		}
		
		lastBulletID = _theseStats.bulletID;
		Hurt(2);
		// Aiming is cleared before the death check, so it is reset even for a lethal push.
		thisAnimator.SetBool("isAiming", false);
		if(currentState == EnemyState.Dead) {
			return;
		}
		
		// Starts hit behavior and resets connections
		currentState = EnemyState.Pushed;
		pushDistance = _theseStats.power;
		pushDirection = (new Vector3(thisTransform.position.x, 0, thisTransform.position.z) - new Vector3(_theseStats.location.x, 0, _theseStats.location.z)).normalized;
		pushTime = 1f;
	}
	private void MovePush() {
		if(pushTime > 0) {
			// Forces movement
			thisTransform.position = new Vector3(thisTransform.position.x, 0.1f, thisTransform.position.z);
			thisController.Move(pushDirection * (10f * pushTime) * Time.deltaTime);
			pushTime -= Time.deltaTime;
		}
		else {
			EndPush();
		}
	}
	
	// Loosing Health
	void Hurt(int _damage) {
		if(currentState == EnemyState.Dead) {
			return;
		}
		
		// Start hurt behavior and change color
		health -= _damage;
		if(health > 0) {
			// Hit
			thisAnimator.SetBool("isHurt", true);
			// The blast is made before ChangeColor, so it uses the color that was just hit.
			MakeBlast();
			ChangeColor();
			NumOfHits++;
		}
		else {
			//Death Behavior
			thisAnimator.SetBool("isDying", true);
			thisAnimator.SetBool("isHurt", false);
			currentState = EnemyState.Dead;
			isActive = false;
			GameObject.Find("GameController").SendMessage("EnemyKilled", SendMessageOptions.DontRequireReceiver);
			NumOfHits++;
			
			// Adds to player's score
			ScoreRecorder.CalculateScore(enemyLevel, NumOfHits, _damage, lastBulletID);
			
			// Instantiates death effect
			GameObject newFX = (GameObject)Instantiate(Resources.Load("Prefabs/FX/Die"+thisColor.ToString()));
			newFX.transform.position = thisTransform.position;
		}
	}
	private void MakeBlast() {
		GameObject newFX = (GameObject)Instantiate(Resources.Load("Prefabs/FX/MaskBlast_" + thisColor.ToString()));
		// Placed at the red mask's transform whatever the current color.
		newFX.transform.position = thisRedMask.position;
	}
	private void ChangeColor() {
		// Choose one of the other colors to change to
		possibleColors = new List<CColor>();
		if(thisColor != CColor.Red) {possibleColors.Add(CColor.Red);}
		if(thisColor != CColor.Blue) {possibleColors.Add(CColor.Blue);}
		if(thisColor != CColor.Green) {possibleColors.Add(CColor.Green);}
		if(thisColor != CColor.Purple) {possibleColors.Add(CColor.Purple);}
		
		// Sets material reference between the others
		thisColor = possibleColors[Random.Range(0, possibleColors.Count)];
		
		// Send data to affiliated components
		thisBody.SendMessage("ChangeBodyColor", thisColor);
		SortMasks();
		thisTransform.SendMessage("SetColor", thisColor);
	}
	/// <summary>
	/// Enables exactly one mask. Any color other than Red, Blue or Purple shows the green one.
	/// </summary>
	private void SortMasks() {
		if(thisColor == CColor.Red) {
			thisRedMask.renderer.enabled = true;
			thisBlueMask.renderer.enabled = false;
			thisPurpleMask.renderer.enabled = false;
			thisGreenMask.renderer.enabled = false;
		}
		else if(thisColor == CColor.Blue) {
			thisRedMask.renderer.enabled = false;
			thisBlueMask.renderer.enabled = true;
			thisPurpleMask.renderer.enabled = false;
			thisGreenMask.renderer.enabled = false;
		}
		else if(thisColor == CColor.Purple) {
			thisRedMask.renderer.enabled = false;
			thisBlueMask.renderer.enabled = false;
			thisPurpleMask.renderer.enabled = true;
			thisGreenMask.renderer.enabled = false;
		}
		else {
			thisRedMask.renderer.enabled = false;
			thisBlueMask.renderer.enabled = false;
			thisPurpleMask.renderer.enabled = false;
			thisGreenMask.renderer.enabled = true;
		}
	}
	
	// Regain behavior after the push execution
	private void EndPush() {
		if(currentState != EnemyState.Dead) {
			currentState = EnemyState.Moving;
		}
	}
	
	// Returns color to other objects
	public CColor GetColor() {
		return thisColor;
	}
	
	
	/* COROUTINES */
	// Epsilon timing
	IEnumerator WaitToStart(float _time) {
		yield return new WaitForSeconds(_time);
		isActive = true;
	}
	// Intermediate step to final shot
	IEnumerator WaitToShoot(float _time) {
		yield return new WaitForSeconds(_time);
		isShootRoutine = false;
		Shoot();
	}
	// Adds the bullet on the animation only, to sync the two
	IEnumerator WaitToAddProjectile(float _time) {
		yield return new WaitForSeconds(_time);
		GameObject newBullet = (GameObject)Instantiate(Resources.Load("Prefabs/FX/EnemySpell_"+thisColor.ToString()));
		// The spell spawns at height 1 and flies flat toward where the player is after the 0.1 s
		// delay, not where they stood when the attack began.
		newBullet.transform.position = new Vector3(gunBarrel.position.x, 1f, gunBarrel.position.z);
		Vector3 newBulletDirection = thisTarget.transform.position - gunBarrel.position;
		newBulletDirection = new Vector3(newBulletDirection.x, 0, newBulletDirection.z).normalized;
		newBullet.transform.forward = newBulletDirection;
		
		// Instantiate the smoke clouds
		GameObject newFX = (GameObject)Instantiate(Resources.Load("Prefabs/FX/Smoke_Circle"));
		newFX.transform.position = gunBarrel.position;
		newFX.transform.rotation = thisTransform.rotation;
	}
}
