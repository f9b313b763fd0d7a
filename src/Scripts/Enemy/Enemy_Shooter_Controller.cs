/*
 * Runs a ranged enemy that walks toward the object tagged Player, stops to aim and fire once in
 * range, can be knocked back, and dies when its health runs out. Spawn must be called first: it
 * caches the CharacterController and Transform that Update, PushBack and Hurt use, and it starts
 * the timers that activate the enemy and trigger gestures. Each active frame, Update picks one
 * branch, push, aim or move, from currentState and a distance check. The BulletHit and PushBack
 * messages feed damage into Hurt. Shots are delayed by a coroutine and fire only if the animator
 * has reached its held-attack state.
 */
using UnityEngine;
using System.Collections;

public class Enemy_Shooter_Controller : MonoBehaviour {

    // Component refences
    private Animator thisAnimator;
    private CharacterController thisController;
    private Transform thisTransform;
    private Transform thisTarget;

    // Movement variables
    private Vector3 targetDirection;
    private Vector3 moveDirection;
    private Vector3 avoidDirection;

    // Pushback variables
    private float pushDistance;
    private Vector3 pushDirection;
    /// <summary>
    /// pushTime also sets the push speed: it counts down from 1 and scales the knock-back velocity
    /// in MovePush.
    /// </summary>
    private float pushTime = 1f;
    private float dieTime = 0.75f;

    // Conditional variables
    private bool isActive = false;
    private bool isShootRoutine = false;
    private bool inRange = false;
    private bool hasAvoidDirection = false;
    public CColor thisColor = CColor.None;
    private EnemyState currentState = EnemyState.Moving;
    
    /// <summary>
    /// Compared squared in Update: 9 becomes 81, so an enemy 8 units away (64) is in range and one
    /// 10 units away (100) is not.
    /// </summary>
    private float hitDistance = 9f;

    // Logic variables
    public Transform gunBarrel;
    private float lastTimeCheck = 0f;
    private int lastBulletID = 0;
    public int enemyLevel = 1;

    // Integer Stats
    public int health;
    private int NumOfHits = 0;
    public float speed;
    private float addHitDelay = 0f;

    // Animation State Hashes
    private int hurtState;
    private int dieState;
    private int shoot02State;
    private int shoot03State;

    // Layermask sectors
    private int sceneryMask = 1024;

    // AUDIO
    public AudioClip attack01;

    // Enemy initialization
    void Awake()
    {
        thisAnimator = transform.GetComponentInChildren<Animator>();

        // Initialize animation state hashes
        hurtState = Animator.StringToHash("Base Layer.Hurt");
        dieState = Animator.StringToHash("Base Layer.Die");
        shoot02State = Animator.StringToHash("Base Layer.AttackHold");
        shoot03State = Animator.StringToHash("Base Layer.AttackEnd");
    }

	// Update called once per frame
	void Update () {
	
        // Check for Hitpause
        if (Time.timeScale == 0f)
        {
            return;
        }

        // Check for target
        if (thisTarget == null)
        {
            // The player is searched for every frame until it is found, so an enemy that exists
            // before the player still picks it up later.
            if (GameObject.FindGameObjectWithTag("Player") != null)
            {
                thisTarget = GameObject.FindGameObjectWithTag("Player").transform;
            }
        }

        // Check current state
        if (currentState == EnemyState.Dead)
        {
            if (thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == dieState)
            {
                thisAnimator.SetBool("isDying", false);
            }
            thisTransform.position += Vector3.up * (0.5f * Time.deltaTime);
            dieTime -= Time.deltaTime;
            if (dieTime <= 0)
            {
                Destroy(gameObject);
            }
        }
        else if (isActive && thisTarget != null)
        {
            // Check past animation states
            if (thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == hurtState)
            {
                thisAnimator.SetBool("isHurt", false);
            }
            else if (thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == shoot03State)
            {
                thisAnimator.SetBool("isAttacking", false);
            }

            // Calculate distance to player until they are in range
            float sqrDistance = Vector3.SqrMagnitude(thisTransform.position - thisTarget.position);
            if (sqrDistance < (hitDistance * hitDistance))
            {
                inRange = true;
            }
            else
            {
                inRange = false;
            }

            // ANIMATION CONTROLLERS
            // Stop gesturing
            if (thisAnimator.GetBool("isGesturing"))
            {
                thisAnimator.SetBool("isGesturing", false);
            }

            // Movement cycle
            if (currentState == EnemyState.Pushed)
            {
                MovePush();
            }
            else if (inRange)
            {
                thisAnimator.SetBool("isAiming", true);
                currentState = EnemyState.Aiming;

                Aim();
            }
            else if (currentState != EnemyState.Pushed)
            {
                thisAnimator.SetBool("isAiming", false);
                if (currentState != EnemyState.Dead)
                {
                    currentState = EnemyState.Moving;
                }
                Move();
            }
            else
            {
                thisAnimator.SetBool("isAiming", false);
            }
        }

        // Check for hit delay
        if (addHitDelay > 0)
        {
            addHitDelay -= Time.deltaTime;
        }
	}

    // Aim the enemy
    private void Aim()
    {
        if (currentState == EnemyState.Aiming)
        {
            targetDirection = thisTarget.position - thisTransform.position;

            // Remove the y value and normalize
            targetDirection = new Vector3(targetDirection.x, 0f, targetDirection.z).normalized;

            // Rotate to face target
            thisTransform.forward = Vector3.RotateTowards(thisTransform.forward, targetDirection, 70 * Time.deltaTime * Mathf.Deg2Rad, 1000f);

            // Only shoot once per aim state
            if (!isShootRoutine)
            {
                StartCoroutine("WaitToShoot", 1.5f);
                isShootRoutine = true;
            }
        }
    }

    // Shoot at the player
    private void Shoot()
    {
        // Check for required animation state
        if (thisAnimator.GetCurrentAnimatorStateInfo(0).nameHash == shoot02State)
        {
            audio.PlayOneShot(attack01);
            thisAnimator.SetBool("isAttacking", true);
            // The prefab path comes from the colour's enum name; for example, CColor.Red loads
            // Prefabs/FX/EnemyBullet_Red.
            GameObject savedBullet = (GameObject)Instantiate(Resources.Load("Prefabs/FX/EnemyBullet_" + thisColor.ToString()));
            savedBullet.transform.position = gunBarrel.position;
            savedBullet.transform.rotation = thisTransform.rotation;

            if (thisColor == CColor.Blue)
            {
                GameObject smokeEffect = (GameObject)Instantiate(Resources.Load("Prefabs/FX/Smoke_Circle"));
                smokeEffect.transform.position = gunBarrel.position;
                smokeEffect.transform.rotation = thisTransform.rotation;
            }
        }
    }

    // Move to the Player
    private void Move()
    {
        // Move
        thisTransform.position = new Vector3(thisTransform.position.x, 0.2f, thisTransform.position.z);
        targetDirection = thisTarget.position - thisTransform.position;

        // Remove the y value and normalize
        targetDirection = new Vector3(targetDirection.x, 0f, targetDirection.z).normalized;

        RaycastHit hit;

        // Probes 3 units ahead with a sphere of radius 0.3 cast from 1 unit above the position,
        // against scenery only.
        if (Physics.SphereCast(thisTransform.position + Vector3.up,
            0.3f, targetDirection, out hit, 3f, sceneryMask))
        {
            // While the path is blocked, a new avoid direction is chosen at once on the first hit
            // and then at most once per second.
            if (!hasAvoidDirection || Time.time - lastTimeCheck > 1f)
            {
                ChooseDirection();
                lastTimeCheck = Time.time;
                hasAvoidDirection = true;
            }
            moveDirection = avoidDirection;
        }
        else
        {
            moveDirection = targetDirection;
            hasAvoidDirection = false;
        }

        //Rotate to face movement dir
        thisTransform.forward = Vector3.RotateTowards(thisTransform.forward, moveDirection, 90 * Time.deltaTime * Mathf.Deg2Rad, 1000f);

        // Movement follows the current facing rather than moveDirection, so the enemy curves onto
        // a new heading at up to 90 degrees per second.
        thisController.Move(thisTransform.forward * (speed * Time.deltaTime));

    }

    private void ChooseDirection()
    {
        // Sweeps outward on alternating sides: each step rotates the last result by angle, then
        // angle becomes -1.5 times itself, so the turns are 5, -7.5, 11.25 ... degrees and the net
        // offsets are 5, -2.5, 8.75, -8.125 degrees. The sweep stops at a clear 2-unit cast or
        // after the eleventh step, when |angle| reaches about 432, and it keeps the last direction
        // tried even if that one is blocked.
        avoidDirection = targetDirection;
        float angle = 5f;

        RaycastHit hit;
        do
        {
            avoidDirection = Quaternion.Euler(0f, angle, 0f) * avoidDirection;
            angle *= -1.5f;
        }
        while (Physics.SphereCast(thisTransform.position + Vector3.up,
            0.3f, avoidDirection, out hit, 2f, sceneryMask) && Mathf.Abs(angle) < 360f);
    }

    // Spawn Enemy
    public void Spawn(float _speedMultiplier)
    {
        // The multiplier compounds if Spawn is called more than once, because speed is scaled in
        // place.
        speed *= _speedMultiplier;

        thisController = GetComponent<CharacterController>();
        thisTransform = GetComponent<Transform>();

        StartCoroutine(WaitToStart(1f));
        StartCoroutine(WaitToGesture(Random.Range(5f, 25f)));
    }

    // Receive Player bullet hit
    void BulletHit(VarPackPlayerShot theseStats)
    {
        // A shot with the same ID as the last hit or push is ignored, so one shot counts once;
        // only a matching colour or White deals damage, equal to the charge strength.
        if (theseStats.bulletID == lastBulletID)
        {
            return;
        }
        else
        {
            lastBulletID = theseStats.bulletID;

            if (theseStats.chargeColor == thisColor || theseStats.chargeColor == CColor.White)
            {
                Hurt(theseStats.chargeStrength);
            }
        }
    }

    // Get pushed back
    void PushBack(VarPackPlayerPush _theseStats)
    {
        if (currentState == EnemyState.Dead)
        {
            return;
        }
        
        // Recording the ID here makes a later BulletHit from the same shot do nothing.
        lastBulletID = _theseStats.bulletID;
        
        // A push always deals 2 damage; if that kills the enemy, the second Dead check below skips
        // the knock-back.
        Hurt(2);
        thisAnimator.SetBool("isAiming", false);

        if (currentState == EnemyState.Dead)
        {
            return;
        }

        currentState = EnemyState.Pushed;
        
        // Initialize pushback variables
        pushDistance = _theseStats.power;

        // Vector of the difference in locations without the y value
        pushDirection = 
            (new Vector3(thisTransform.position.x, 0f, thisTransform.position.z)-
            new Vector3(_theseStats.location.x, 0f, _theseStats.location.z)).normalized;

        pushTime = 1f;
    }

    // Move the second you are pushed
    private void MovePush()
    {
        if (pushTime > 0f)
        {
            thisTransform.position = new Vector3(thisTransform.position.x, 0.2f, thisTransform.position.z);
            // Speed falls linearly from 10 to 0 as pushTime runs down over one second, which
            // covers about 5 units if nothing blocks the controller.
            thisController.Move(pushDirection * (10f * pushTime) * Time.deltaTime);
            pushTime-=Time.deltaTime;
        }
        else
        {
            EndPush();
        }
    }

    // Damage the enemy
    private void Hurt(int _damage)
    {
        if (currentState == EnemyState.Dead)
        {
            return;
        }

        health -= _damage;
        if (health > 0)
        {
            thisAnimator.SetBool("isHurt", true);
            NumOfHits += 1;
        }
        else
        {
            thisAnimator.SetBool("isDying", true);
            thisAnimator.SetBool("isHurt", false);
            currentState = EnemyState.Dead;
            isActive = false;

            
            // An object named GameController must exist, because Find would return null and the
            // SendMessage call would throw.
            GameObject.Find("GameController").SendMessage("EnemyKilled", SendMessageOptions.DontRequireReceiver);
            NumOfHits += 1;

            // The score uses the damage of the final blow and the ID of that shot, and NumOfHits
            // includes the killing hit.
            ScoreRecorder.CalculateScore(enemyLevel, NumOfHits, _damage, lastBulletID);

            // Create the death FX
            GameObject deathEffect = (GameObject)Instantiate(Resources.Load("Prefabs/FX/Die" + thisColor.ToString()));
            deathEffect.transform.position = thisTransform.position;            
        }
    }

    // Stop moving
    private void EndPush()
    {
        if (currentState != EnemyState.Dead)
        {
            currentState = EnemyState.Moving;
        }
    }

    // Get Color
    public CColor GetColor()
    {
        return thisColor;
    }

    // Wait to Activate
    IEnumerator WaitToStart(float _time)
    {
        yield return new WaitForSeconds(_time);
        isActive = true;
    }

    // Wait to Shoot
    IEnumerator WaitToShoot(float _time)
    {
        yield return new WaitForSeconds(_time);
        isShootRoutine = false;

        Shoot();
    }

    // Wait to Gesture
    IEnumerator WaitToGesture(float _time)
    {
        yield return new WaitForSeconds(_time);
        // A gesture starts only while the enemy is Moving, with the next check 10 to 30 s later;
        // otherwise the check is retried 5 to 25 s later.
        if (currentState == EnemyState.Moving)
        {
            thisAnimator.SetBool("isGesturing", true);
            StartCoroutine("WaitToGesture", Random.Range(10f, 30f));
        }
        else
        {
            StartCoroutine("WaitToGesture", Random.Range(5f, 25f));
        }
    }
}
