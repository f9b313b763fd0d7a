/*
 * Runs one melee enemy. Spawn must be called first: it caches the transform and
 * CharacterController, scales speed and activates the enemy after one second. Until then Update
 * only tracks animation. Update then picks a behavior each frame: pushed, attacking when the
 * player is inside the attack trigger, or moving with obstacle avoidance. It also plays the attack
 * sound when the animator passes from a swing state into a strike state. Damage arrives through
 * BulletHit and PushBack and is applied in Hurt. When health runs out, the enemy notifies the
 * GameController and ScoreRecorder, then rises and is destroyed.
 */
using UnityEngine;
using System.Collections;

public class Enemy_Basic_Controller : MonoBehaviour {
	
	Animator thisAnimator;
	CharacterController thisController;
	Transform thisTransform;
	Transform thisTarget;
	
	Vector3 targetDirection;
	Vector3 moveDirection;
	Vector3 avoidDirection;
	Enemy_AttackCollider attackCollider;
	
	EnemyState currentState;
	
	float lastTimeCheck;
	
	/// <summary>
	/// The ID of the last shot applied; a shot with the same ID is ignored.
	/// </summary>
	int lastBulletID;
	public int enemyLevel;
	
	float pushDistance;
	Vector3 pushDirection;
	
	
	public CColor thisColor = CColor.None;
	bool isActive;
	bool hasStruck;
	bool hasAvoidDirection;
	bool waitForSwish;
	
	public int health;
	float pushTime = 1.0f;
	
	//these are the floating code variables
	bool isStraightAimer = true;
	Vector3 randomizedTarget = Vector3.zero;
	
	public float colliderRadius;
	bool isFloatingUp = true;
	float floatY = 0.2f;
	float floatYHeight = 0.15f;
	float floatSide  ;
	bool isFloatSideIncreasing = true;
	
	int NumOfHits;
	public float speed;
	float addHitDelay;
	
	//animator hashes
	int hurtState;
	int dieState;
	int strike01State;
	int strike02State;
	int strike03State;
	int swing01State;
	int swing02State;
	int swing03State;
	
	float dieTime = 0.75f;
	
	public AudioClip attack01;
	
	/// <summary>
	/// Bit 10 set, so the sphere casts only hit objects on layer 10.
	/// </summary>
	int sceneryMask = 1024;
	
	float floatSideRange;
	float floatSideMultiplier;
	
	public bool useAttackTrigger;

	 void Awake(){
		thisAnimator = transform.GetComponentInChildren<Animator>();
		
		attackCollider = GetComponentInChildren<Enemy_AttackCollider>();
		 
		 // Full-path hashes, compared against nameHash of the current state on layer 0.
		 hurtState = Animator.StringToHash("Base Layer.Hurt");
		 dieState = Animator.StringToHash("Base Layer.Die");
		 swing01State = Animator.StringToHash("Base Layer.Attack01_Start");
		 swing02State = Animator.StringToHash("Base Layer.Attack02_Start");
		 swing03State = Animator.StringToHash("Base Layer.Attack_Start");
		 strike01State = Animator.StringToHash("Base Layer.Attack01_End");
		 strike02State = Animator.StringToHash("Base Layer.Attack02_End");
		 strike03State = Animator.StringToHash("Base Layer.Attack_End");
		 
	}
	
	void Update () {
		
		if(Time.timeScale == 0){
			return;
		}
		
		if(thisTarget == null && GameObject.FindGameObjectWithTag("Player") != null){
		thisTarget = GameObject.FindGameObjectWithTag("Player").transform;
			if(!isStraightAimer){
			randomizedTarget = thisTarget.position;
				
			StartCoroutine("WaitToRandomizeTarget", 2.0f);
			}
		}
		if(currentState == EnemyState.Dead){
			
			// Clears isDying once the die state is reached, so the animation is not retriggered.
			if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == dieState){
					thisAnimator.SetBool("isDying", false);
					waitForSwish = false;
				}
			
			//rise straight up
			thisTransform.position += Vector3.up * (0.5f * Time.deltaTime);
			dieTime -= Time.deltaTime;
			if(dieTime <= 0){
			
				Destroy(gameObject);
				
			}
			
		} else if(isActive && thisTarget != null) {
			// Clears isHurt once the hurt animation is reached, and drops any pending swing sound.
			if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == hurtState){
					thisAnimator.SetBool("isHurt", false);
					waitForSwish = false;
				}
			
			// The gesture flag from WaitToGesture stays set for a single active frame.
			if(thisAnimator.GetBool("isGesturing")){
				thisAnimator.SetBool("isGesturing", false);
			}
			
			// Push overrides attacking, and attacking overrides moving; any other state falls back
			// to Moving with the attack flag cleared.
			if(currentState == EnemyState.Pushed){			
				MovePush();
			} 
			else if(attackCollider.isInRange){
				Attack();
			}
			else if(currentState == EnemyState.Moving){
				Move();

			} else {
				currentState = EnemyState.Moving;
				thisAnimator.SetBool("isAttacking", false);
			}
		}
			
			
			
			// Runs even while inactive. Any swing state arms the sound, and the first strike state
			// after it plays the sound once.
			if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == swing01State || 
				thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == swing02State ||
				thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == swing03State){
			waitForSwish = true;
			}else if(waitForSwish){
				if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == strike01State ||
					thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == strike02State ||
					thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == strike03State){
				//sound Here
					audio.PlayOneShot(attack01);
					
				waitForSwish = false;
				}
			}
		
		
		
		
		if(addHitDelay > 0){
			
			addHitDelay -= Time.deltaTime;
		}
	}
	void Attack(){
		currentState = EnemyState.Attacking;
		thisAnimator.SetBool("isAttacking", true);
			
		
		
		// hasStruck lets each strike animation deliver at most one Hit. It is set on the first
		// strike frame and cleared once the animator leaves all three strike states.
		if(!hasStruck){
			if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == strike01State ||
				thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == strike02State ||
				thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == strike03State){
				
				if(useAttackTrigger){				thisTarget.SendMessage("Hit");
				}
				
				hasStruck = true;
				
			}
		}else {
			
			if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash != strike01State){
				if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash != strike02State){
					if(thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash != strike03State){
				
				hasStruck = false;
					}
				}
			}
		}
		
	}
	
	void Move(){
		
		CalculateFloatSide();
		
		// Height is forced to floatY before steering.
		thisTransform.position = new Vector3(thisTransform.position.x, floatY, thisTransform.position.z);
		
		if(isStraightAimer){
			targetDirection = thisTarget.position - thisTransform.position;
			targetDirection = new Vector3(targetDirection.x, 0.0f, targetDirection.z).normalized;
		}else if(Vector3.SqrMagnitude(thisTransform.position - thisTarget.position) > 3.0f){
			targetDirection = randomizedTarget - thisTransform.position;
			targetDirection = new Vector3(targetDirection.x, 0.0f, targetDirection.z).normalized; 
		} else {
			targetDirection = thisTarget.position - thisTransform.position;
			targetDirection = new Vector3(targetDirection.x, 0.0f, targetDirection.z).normalized;
		}
		
		RaycastHit hit;
		// Casts a 0.3-radius sphere from one unit up, 3 units along the target direction. While
		// the path is blocked, a new avoid direction is chosen at most once per second.
		if(Physics.SphereCast(thisTransform.position + Vector3.up, 0.3f, targetDirection, out hit, 3.0f, sceneryMask)){
			
			if(!hasAvoidDirection || Time.time - lastTimeCheck > 1.0f){
				ChooseDirection();
				lastTimeCheck = Time.time;
				hasAvoidDirection = true;
			}
			
			moveDirection = avoidDirection;
		}else {
			moveDirection = targetDirection;
			hasAvoidDirection = false;
		}
		//turns at about 90.0 Degrees per second
		thisTransform.forward = Vector3.RotateTowards(thisTransform.forward, moveDirection, 90.0f * Time.deltaTime * Mathf.Deg2Rad, 1000.0f);
		
		// The forward step is at speed; floatSide adds a sideways drift.
		thisController.Move(thisTransform.forward * speed * Time.deltaTime + thisTransform.right * floatSide * Time.deltaTime);
		
	}
	
	void CalculateFloatUp(){
		
		if(isFloatingUp){
			floatY += Time.deltaTime * 0.1f;
		} else {
			floatY -= Time.deltaTime * 0.1f;
		}
		if(floatY > floatYHeight){
			isFloatingUp = false;
		} else if(floatY < 0.1f){
			isFloatingUp = true;
		}
	}
	
	void CalculateFloatSide(){
		if(isFloatSideIncreasing){
			// floatSide swings between ±floatSideRange at floatSideMultiplier units per second:
			// range 0.2 and rate 0.3 take about 1.33 s per sweep.
			floatSide += Time.deltaTime * floatSideMultiplier;
			
			if(floatSide > floatSideRange){
				isFloatSideIncreasing = false;
			}
		} else {
			floatSide -= Time.deltaTime * floatSideMultiplier;
			
			if(floatSide < -floatSideRange){
				isFloatSideIncreasing = true;
			}
		}
	}
	
	void ChooseDirection(){
		
		avoidDirection = targetDirection;
		
		float rotation = 5.0f;
		RaycastHit hit;
		
		do {
		// Steps alternate sides and widen by 1.5 times: headings of 5, -2.5, 8.75, -8.125, 17.19
		// degrees and on, up to eleven tries ending near 175. The last one is kept if none is
		// clear within 2 units.
		avoidDirection = Quaternion.Euler(0.0f,rotation, 0.0f) * avoidDirection;
			
			rotation *= -1.5f;
			
		}while(Physics.SphereCast(thisTransform.position + Vector3.up, 0.3f, avoidDirection, out hit, 2.0f, sceneryMask) && Mathf.Abs(rotation) < 360.0f);
		
	}
	
	public void Spawn(float _speedMultiplier){
		float randMult = Random.Range(0.95f, 1.05f);
		// A base speed of 2 with multiplier 1.5 gives 2.85 to 3.15.
		speed = speed * _speedMultiplier * randMult;
		
		floatSideRange = Random.Range(0.0f,0.25f);
		floatSideMultiplier = Random.Range(0.2f, 0.4f);
		
		
		GameObject.Find("GameController").SendMessage("EnemySpawned", SendMessageOptions.DontRequireReceiver);
		
		thisController = GetComponent<CharacterController>();
		thisTransform = GetComponent<Transform>();
		
		
		StartCoroutine(WaitToStart(1.0f));
		StartCoroutine(WaitToGesture(Random.Range(5.0f,25.0f)));
		
	}
	
	public void UnSpawn(){
		isActive = false;
		
		// Also used outside combat: plays the death effect, notifies the controller and destroys
		// the enemy 0.5 s later, without entering the Dead state.
		GameObject deathParticleEffect = (GameObject)Instantiate(Resources.Load("Prefabs/FX/Die" + thisColor.ToString()));			
		deathParticleEffect.transform.position = thisTransform.position;
		
		GameObject.Find("GameController").SendMessage("EnemyUnSpawned", SendMessageOptions.DontRequireReceiver);
		
		StartCoroutine(WaitToUnSpawn(0.5f));
	}
	
	void BulletHit(VarPackPlayerShot theseStats){
		
		//this stops an enemy from taking multiple hits for multiple controllers
		if(theseStats.bulletID == lastBulletID){
			return;
		}
		// Recorded even when the color does not match, so the same shot cannot later damage this
		// enemy.
		lastBulletID = theseStats.bulletID;
		
		if(theseStats.chargeColor == thisColor || theseStats.chargeColor == CColor.White){
		Hurt(theseStats.chargeStrength);
		}
	}
	
	void PushBack(VarPackPlayerPush _theseStats){
		if(currentState == EnemyState.Dead){
			return;
		}
		lastBulletID = _theseStats.bulletID;
		// A push always deals 2 damage, ignoring color; if that kills the enemy the push is
		// skipped.
		Hurt (2);
		
		thisAnimator.SetBool("isAttacking", false);
		if(currentState == EnemyState.Dead){
			return;
		}
		currentState = EnemyState.Pushed;
		pushDistance = _theseStats.power;
		pushDirection = (new Vector3(thisTransform.position.x, 0.0f, thisTransform.position.z) - new Vector3(_theseStats.location.x, 0.0f, _theseStats.location.z)).normalized;
		pushTime = 1.0f;
		
	}
	
	void MovePush(){
		//the enemy will slide away from the player.
	
		if( pushTime > 0.0f){
			thisTransform.position = new Vector3(thisTransform.position.x, 0.2f, thisTransform.position.z);
		// Speed falls linearly from 10 to 0 over pushTime's one second, so a push slides about 5
		// units.
		thisController.Move(pushDirection * 10.0f * pushTime * Time.deltaTime);
		pushTime -= Time.deltaTime;
		}else {
			
			EndPush();
		}
	}
	
	void EndPush(){
		currentState = EnemyState.Moving;
	}
	
	void Hurt(int _damage){
		if(currentState == EnemyState.Dead){
			return;
		}
		
		// Health 5 hit for 5 reaches 0 and dies. NumOfHits counts every damaging hit, including
		// the last, and feeds the score.
		health -= _damage;
		
		if(health > 0 && currentState != EnemyState.Dead){
			thisAnimator.SetBool("isHurt", true);
			NumOfHits ++;
		}else if(currentState != EnemyState.Dead) {
			thisAnimator.SetBool("isDying", true);
			thisAnimator.SetBool("isHurt", false);
			
			currentState = EnemyState.Dead;
			isActive = false;
			GameObject.Find("GameController").SendMessage("EnemyKilled", SendMessageOptions.DontRequireReceiver);
			
			//increase number of hits for final hit
			NumOfHits ++;
			//calculate score
			ScoreRecorder.CalculateScore(enemyLevel, NumOfHits, _damage, lastBulletID);
			
			
			GameObject deathParticleEffect = (GameObject)Instantiate(Resources.Load("Prefabs/FX/Die" + thisColor.ToString()));			
			deathParticleEffect.transform.position = thisTransform.position;
		
			
			
		}
		
	}
	
	public CColor GetColor(){
		return thisColor;
	}
	IEnumerator WaitToStart(float _time){
		yield return new WaitForSeconds(_time);
		isActive = true;
		
	}
	
	IEnumerator WaitToUnSpawn(float _time){
		yield return new WaitForSeconds(_time);
				
				Destroy(gameObject);
	}
	
	IEnumerator WaitToRandomizeTarget(float _time){
		yield return new WaitForSeconds(_time);
		float randomizedX = Random.Range(-2.0f,2.0f);
		float randomizedZ = Random.Range(-2.0f,2.0f);
		// Re-aims every 2 s at a point within ±2 units of the player on x and z.
		randomizedTarget = new Vector3(thisTarget.position.x + randomizedX, 0.0f, thisTarget.position.z + randomizedZ);
		
		StartCoroutine("WaitToRandomizeTarget", 2.0f);
	}
	
	IEnumerator WaitToGesture(float _time){
		yield return new WaitForSeconds(_time);
		
		// Gestures only while moving, then waits 10–30 s; otherwise it retries after 5–25 s.
		if(currentState == EnemyState.Moving){
			thisAnimator.SetBool("isGesturing", true);
		
			StartCoroutine("WaitToGesture", Random.Range(10.0f,30.0f));
		} else {
			//start again and try again
			StartCoroutine("WaitToGesture", Random.Range(5.0f,25.0f));
		}
	}
}
