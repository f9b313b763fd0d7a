using UnityEngine;
using System.Collections;

/// <summary>
/// Flying enemy driven by a Rigidbody in FixedUpdate. It chases the player on the XZ plane and
/// takes damage only from shots of its own color or White, plus push shots.
/// </summary>
public class Enemy_Flyer_Controller : MonoBehaviour {
	
	/* MEMBER VARIABLES */
	private Animator thisAnimator;
	private Transform thisTransform;
	private Rigidbody thisBody;
	private float acceleration = 4f;
	private float dieTime = 0.75f;
	public CColor thisColor;
	public float maxSpeed;
	public int health;
	private Transform thisTarget;
	private int NumOfHits;
	private int lastBulletID;
	public int enemyLevel;
	private EnemyState currentState;
	private bool isActive;
		
	/* ANIMATION STATES */
	private int dieState;
	private int hurtState;
	
	/* FUNCTIONS: standard Monobehavior */
	void Start() {
		// Stores a copy of animation states as int to keep track and allow bool changes
		dieState = Animator.StringToHash("Base Layer.Die");
		hurtState = Animator.StringToHash("Base Layer.Hurt");
		
		// Stores references to components on this same object
		thisAnimator = transform.GetComponentInChildren<Animator>();
		thisBody = transform.GetComponent<Rigidbody>();
		
		// Sets body animations, as I accidentally built the flyers animator without a body layer
		thisAnimator.SetLayerWeight(1, 1);
		thisTransform = transform;
	}
	void FixedUpdate() {
		// Pause functionality
		if(Time.timeScale == 0) {
			return;
		}
		
		// Stores the player's location if we haven't yet
		if(thisTarget == null && GameObject.FindGameObjectWithTag("Player") != null) {
			thisTarget = GameObject.FindGameObjectWithTag("Player").transform;
		}
		
		// SPECIAL CHECK: On death, moves upward and floats away in 0.75 sec
		if(currentState == EnemyState.Dead) {
			// Clears isDying once the Die state has been entered, so the transition fires only
			// once.
			if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == dieState) {
				thisAnimator.SetBool("isDying", false);
			}
			thisBody.velocity = Vector3.zero;
			// Rises at 0.5 units per second for dieTime (0.75 s), so it climbs about 0.375 units
			// before it is destroyed.
			thisTransform.position += Vector3.up * (.5f * Time.deltaTime);
			dieTime -= Time.deltaTime;
			if(dieTime <= 0) {
				Destroy(gameObject);
			}
			return;
		}
		if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == hurtState) {
			thisAnimator.SetBool("isHurt", false);
		}
		
		// Prevents movement until actually spawned in, and while pushed
		if(isActive && thisTarget != null && currentState != EnemyState.Pushed) {
			// Prevents movement while dead
			if(currentState != EnemyState.Dead) {
				currentState = EnemyState.Moving;
			}
			Move();
		}
	}
	
	/* FUNCTIONS: Custom */
	private void Move() {
		Vector3 targetDirection = thisTarget.position - thisTransform.position;
		targetDirection = new Vector3(targetDirection.x, 0, targetDirection.z).normalized;
		// The turn step is fixed per physics step, not scaled by time: 1.9 degrees each step, or
		// 95 degrees per second at a 0.02 s fixed step.
		thisTransform.forward = Vector3.RotateTowards(thisTransform.forward, targetDirection, 1.9f * Mathf.Deg2Rad, 1000f);
		thisBody.AddForce(thisTransform.forward * acceleration);
		// Rescales velocity but keeps its direction. With maxSpeed 5 and speed 8, velocity is
		// multiplied by 0.625.
		if(thisBody.velocity.magnitude > maxSpeed) {
			thisBody.velocity = thisBody.velocity * (maxSpeed / thisBody.velocity.magnitude);
		}
	}
	
	// Sets stats and intanciation location
	public void Spawn(float _speedMultiplier) {
		// Multiplies the inspector value, so calling Spawn twice compounds the multiplier.
		maxSpeed *= _speedMultiplier;
		thisTransform = GetComponent<Transform>();
		StartCoroutine(WaitToStart(1f));
	}
	
	// Hit recieved (from BulletFlight script)
	void BulletHit(VarPackPlayerShot theseStats) {
		// One shot may report several hits; a repeated bulletID is ignored so it deals damage
		// once.
		if(theseStats.bulletID == lastBulletID) {
			return;
		}
		
		// Works the states
		lastBulletID = theseStats.bulletID;
		// A shot of the wrong color still uses up its ID but deals no damage.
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
		// A push always deals 2 damage. Hurt may kill the enemy, so the state is checked again
		// before the push starts.
		Hurt(2);
		if(currentState == EnemyState.Dead) {
			return;
		}
		
		// Starts hit behavior
		currentState = EnemyState.Pushed;
		float pushDistance = _theseStats.power;
		Vector3 pushDirection = (new Vector3(thisTransform.position.x, 0, thisTransform.position.z) - new Vector3(_theseStats.location.x, 0, _theseStats.location.z)).normalized;
		Vector3 newPosition = thisTransform.position + pushDirection * pushDistance;
		// The tween time scales with distance: a power of 5 gives a 1.5 s push.
		float pushTime = 0.3f * pushDistance;
		if(currentState != EnemyState.Dead) {
			iTween.MoveTo(thisTransform.gameObject, iTween.Hash("position", newPosition, "time", pushTime, "easetype", "easeOutSine", "oncomplete", "EndPush"));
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
	
	// Regain behavior after the push execution
	void EndPush() {
		if(currentState != EnemyState.Dead) {
			currentState = EnemyState.Moving;
		}
	}
	
	// Coroutines
	private IEnumerator WaitToStart(float _time) {
		yield return new WaitForSeconds(_time);
		isActive = true;
	}
}
