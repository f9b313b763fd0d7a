using UnityEngine;
using System.Collections;

/// <summary>
/// Ground enemy on a CharacterController. It shoots when the player is between 5 and 12 units away,
/// slashes when its hand collider reports the player in range, and otherwise walks toward the
/// player, steering around scenery.
/// </summary>
public class Enemy_General_Controller : MonoBehaviour {
	
	/* MEMBER VARIABLES */
	private Animator thisAnimator;
	private Transform thisTransform;
	private CharacterController thisController;
	public Transform gunBarrel;
	public float colliderRadius;
	private float dieTime = 0.75f;
	public CColor thisColor = CColor.None;
	public int health;
	public float speed;
	private Enemy_AttackCollider attackCollider;
	private int lastBulletID;
	public int enemyLevel;
	private float shootDistance = 12f;
	private float attackDistance = 5f;
	/// <summary>
	/// Only layer 10 counts as scenery for the avoidance sphere casts.
	/// </summary>
	private int sceneryMask = 1<<10;
	private float lastTimeCheck;
	private float addHitDelay;
	private int NumOfHits;
	private Transform thisTarget;
	private Vector3 targetDirection;
	private Vector3 moveDirection;
	private Vector3 avoidDirection;
	private bool hasAvoidDirection;
	private bool isActive = false;
	private bool hasStruck;
	private bool waitForSwish;
	private EnemyState currentState;
	private bool runningShootRoutine;
	private bool runningAimRoutine;
	public AudioClip attackSlice;
	public AudioClip attackShoot;
	private float pushTime = 1f;
	private float pushDistance;
	private Vector3 pushDirection;
	
	/* ANIMATION STATES */
	private int hurtState;
	private int dieState;
	private int sword01State;
	private int sword02State;
	private int shoot02State;
	private int shoot03State;
	
	/* FUNCTIONS */
	void Awake() {
		// The first component should not be a child, but you can never be careful enough
		thisAnimator = transform.GetComponentInChildren<Animator>();
		
		thisController = transform.GetComponent<CharacterController>();
		
		// The attackCollider is placed on the hand
		attackCollider = GetComponentInChildren<Enemy_AttackCollider>();
		
		thisTransform = transform;
		
		// Stores a copy of animation states as int to keep track and allow bool changes
		hurtState = Animator.StringToHash("Base Layer.Hurt");
		dieState = Animator.StringToHash("Base Layer.Die");
		sword01State = Animator.StringToHash("Base Layer.SwordStart");
		sword02State = Animator.StringToHash("Base Layer.SwordEnd");
		shoot02State = Animator.StringToHash("Base Layer.GunHold");
		shoot03State = Animator.StringToHash("Base Layer.GunEnd");
	}
	void Update () {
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
				waitForSwish = false;
			}
			thisTransform.position += Vector3.up * (.5f * Time.deltaTime);
			dieTime -= Time.deltaTime;
			if(dieTime <= 0) {
				Destroy(gameObject);
			}
			return;
		}
		
		// The mechanics of enemy action
		if(isActive && thisTarget != null) {
			// Stops the attack and can move
			if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == hurtState) {
				thisAnimator.SetBool("isHurt", false);
				waitForSwish = false;
			}
			else if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == shoot03State) {
				thisAnimator.SetBool("isAttacking", false);
			}
			
			// Stops the gesture animation once it has started
			if(thisAnimator.GetBool("isGesturing")) {
				thisAnimator.SetBool("isGesturing", false);
			}
			
			// Handles combat, before it can move
			if(currentState != EnemyState.Pushed) {
				// Squared distance is compared with squared limits (144 and 25), so no square root
				// is needed.
				float distance = Vector3.SqrMagnitude(thisTransform.position - thisTarget.position);
				
				// If the enemy is in shooting range, but not attacking, the enemy will first line up
				if(distance < (shootDistance * shootDistance) && distance > (attackDistance * attackDistance)) {
					// In the shooting band, the first frame starts a random 1 to 3 s wait. The
					// enemy keeps walking until WaitToAim sets Aiming, and after that it turns and
					// shoots instead.
					if(currentState == EnemyState.Aiming) {
						Aim();
					}
					else if(runningAimRoutine) {
						Move();
					}
					else {
						float waitTime = Random.Range(1f, 3f);
						StartCoroutine(WaitToAim(waitTime));
						runningAimRoutine = true;
					}
				}
				
				// Attacks, rather than moves, if the player is within the box collider
				else if(attackCollider.isInRange) {
					Attack();
				}
				else {
					thisAnimator.SetBool("isAttacking", false);
					thisAnimator.SetBool("isSwinging", false);
					thisAnimator.SetBool("isAiming", false);
					
					// Prevents movement while dead
					if(currentState != EnemyState.Dead) {
						currentState = EnemyState.Moving;
					}
					Move();
				}
			}
			else {
				MovePush();
			}
		}
		
		// Attack sound control
		if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == sword01State) {
			// The slice sound plays once per swing: the flag is armed on SwordStart and consumed
			// on the first frame in SwordEnd.
			waitForSwish = true;
		}
		else if(waitForSwish) {
			if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == sword02State) {
				audio.PlayOneShot(attackSlice);
				waitForSwish = false;
			}
		}
		
		// Repeated hit delay
		if(addHitDelay > 0) {
			addHitDelay -= Time.deltaTime;
		}
	}
	
	// Attacking
	private void Attack() {
		if(currentState == EnemyState.Dead) {
			return;
		}
		// Starting stance
		currentState = EnemyState.Attacking;
		thisAnimator.SetBool("isSwinging", true);
		
		// Action
		if(!hasStruck) {
			if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == sword02State) {
				thisAnimator.SetBool("isSwinging", false);
				thisTarget.SendMessage("Hit");
				hasStruck = true;
			}
		}
		else {
			if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash != sword02State) {
				hasStruck = false;
			}
		}
	}
	
	// Standard movement with avoidence
	private void Move() {
		// Height is pinned at 0.2 every frame, before the direction to the target is measured.
		thisTransform.position = new Vector3(thisTransform.position.x, 0.2f, thisTransform.position.z);
		
		targetDirection = thisTarget.position - thisTransform.position;
		targetDirection = new Vector3(targetDirection.x, 0, targetDirection.z).normalized;
		RaycastHit hit;
		if(Physics.SphereCast(thisTransform.position + Vector3.up, colliderRadius, targetDirection, out hit, 3f, sceneryMask)) {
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
		// Each pass rotates the current direction by a step that alternates sign and grows by
		// 1.5x: 5, -7.5, 11.25, and so on. The heading swings from side to side at widening
		// offsets (+5, -2.5, +8.75, ...).
		do {
			// Trim until you have a valid direction
			avoidDirection = Quaternion.Euler(0f, angleVar, 0f) * avoidDirection;
			angleVar *= -1.5f;
		}
		// Picks clockwise first, then counter, to avoid permanent lock
		while(Physics.SphereCast(thisTransform.position+Vector3.up, 0.3f, avoidDirection, out hit, 2f, sceneryMask) && Mathf.Abs(angleVar) < 360f);
	}
	
	// Stats and location
	public void Spawn(float _speedMultiplier) {
		speed *= _speedMultiplier;
		thisTransform = GetComponent<Transform>();
		StartCoroutine(WaitToStart(1f));
		// Starts the self-rescheduling gesture timer, which first fires after 5 to 25 s.
		StartCoroutine(WaitToGesture(Random.Range(5f, 25f)));
	}
	
	// Aim behavior
	private void Aim() {
		if(currentState == EnemyState.Aiming) {
			thisAnimator.SetBool("isAiming", true);
			targetDirection = thisTarget.position - thisTransform.position;
			targetDirection = new Vector3(targetDirection.x, 0, targetDirection.z).normalized;
			thisTransform.forward = Vector3.RotateTowards(thisTransform.forward, targetDirection, 70f*Time.deltaTime*Mathf.Deg2Rad, 1000f);
			// The flag keeps one WaitToShoot running at a time. It is cleared just before Shoot,
			// so failed shots start a new 1.5 s wait.
			if(!runningShootRoutine) {
				StartCoroutine("WaitToShoot", 1.5f);
				runningShootRoutine = true;
			}
		}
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
		if(currentState == EnemyState.Dead) {
			return;
		}
		
		// Starts hit behavior and resets connections
		currentState = EnemyState.Pushed;
		pushDistance = _theseStats.power;
		pushDirection = (new Vector3(thisTransform.position.x, 0, thisTransform.position.z) - new Vector3(_theseStats.location.x, 0, _theseStats.location.z)).normalized;
		// Push speed is 10 * pushTime and decays linearly from 1 to 0, which moves the enemy about
		// 5 units over 1 second.
		pushTime = 1f;
	}
	private void MovePush() {
		if(pushTime > 0) {
			// Forces movement
			thisTransform.position = new Vector3(thisTransform.position.x, 0.2f, thisTransform.position.z);
			thisController.Move(pushDirection * (10f * pushTime) * Time.deltaTime);
			pushTime -= Time.deltaTime;
		}
		else {
			EndPush();
		}
	}
	// Regain behavior after the push execution
	private void EndPush() {
		if(currentState != EnemyState.Dead) {
			currentState = EnemyState.Moving;
		}
	}
	// Loosing Health
	void Hurt(int _damage) {
		if(currentState == EnemyState.Dead) {
			return;
		}
		
		// Start hurt behavior
		health -= _damage;
		if(health > 0) {
			// Hit
			thisAnimator.SetBool("isHurt", true);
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
	
	// Shoot bullet 
	private void Shoot() {
		// Fires only from the GunHold state. Otherwise the state stays Aiming and Aim schedules
		// another attempt.
		if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash != shoot02State) {
			return;
		}
		audio.PlayOneShot(attackShoot);
		thisAnimator.SetBool("isAiming", false);
		thisAnimator.SetBool("isAttacking", true);
		GameObject newBullet = (GameObject)Instantiate(Resources.Load("Prefabs/FX/EnemyBullet_"+thisColor.ToString()));
		newBullet.transform.position = gunBarrel.position;
		newBullet.transform.rotation = thisTransform.rotation;
		
		// Instantiated FX clip
		if(thisColor == CColor.Blue) {
			GameObject newFX = (GameObject)Instantiate(Resources.Load("Prefabs/FX/Smoke_Circle"));
			newFX.transform.position = gunBarrel.position;
			newFX.transform.rotation = thisTransform.rotation;
		}
		
		// Resets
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
		runningShootRoutine = false;
		Shoot();
	}
	// Waits before switching to aiming
	IEnumerator WaitToAim(float _time) {
			yield return new WaitForSeconds(_time);
		runningAimRoutine = false;
		// A death during the wait must not be overwritten by Aiming.
		if(currentState != EnemyState.Dead) {
			currentState = EnemyState.Aiming;
		}
	}
	IEnumerator WaitToGesture(float _time) {
		yield return new WaitForSeconds(_time);
		// Loops until the object is destroyed. It waits 10 to 30 s after a gesture and 5 to 25 s
		// when the enemy was not moving.
		if (currentState == EnemyState.Moving) {
			thisAnimator.SetBool("isGesturing", true);
			StartCoroutine("WaitToGesture", Random.Range(10f, 30f));
		}
		else {
			StartCoroutine("WaitToGesture", Random.Range(5f, 25f));
		}
	}
}
