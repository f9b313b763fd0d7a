/*
 * Drives the player each frame from cInput keys and the mouse. Direction keys become a grid move
 * for Motor_GridMover, and a mouse ray on a horizontal plane becomes the look direction. Releasing
 * Attack or Special switches a small state machine into shooting or blasting. Shots read charge,
 * colour and power-up from the static PlayerData, pick a prefab tier by charge, start it, then
 * zero the charge and ask the GameController to clear highlighted sigils. Update also counts down
 * the power-up and hit timers, refills the blast meter, and publishes the position in
 * playerPosition.
 */
using UnityEngine;

[RequireComponent (typeof (CharacterController))]

public class Player_Controller : MonoBehaviour {
	
	/// <summary>
	/// Static copy of the player's position, written at the end of each playable Update; while
	/// paused or unplayable it keeps its last value.
	/// </summary>
	public static Vector3 playerPosition = Vector3.zero;
	
	
	private Transform thisTransform;
	public Transform staffTransform;
	
	private Rigidbody thisBody;
	private CapsuleCollider thisCapsule;
	
	private Motor_GridMover thisMotor;
	
	private Player_Animator thisAnimator;
	
	private Player_SFX theseSFX;
	
	private PlayerState currentState = PlayerState.Normal;
	
	
	private Vector2 inputAxesMove;
	private Vector2 inputAxesLook;
	
	private Vector3 targetLookDirection;
	private Vector3 lookDirection;
	
	private Vector3 cameraForward=Vector3.zero;
	private Vector3 cameraSide=Vector3.zero;
	
	private InputDir inputDirection = InputDir.None;
	
	private bool isWaitingForBlast = false;
	
	/// <summary>
	/// When false, Update stops the motor and returns early, which also freezes power-up time,
	/// blast refill and the hit delay.
	/// </summary>
	private bool isPlayable = true;
	
	/// <summary>
	/// Set while Attack is held and consumed on its release, so a shot starts only after GetInput
	/// has seen the key held.
	/// </summary>
	private bool isFireDown;
	/// <summary>
	/// Same held-then-released pattern as isFireDown, for Special.
	/// </summary>
	private bool isBlastDown;
	
	/// <summary>
	/// Captured once in Start so ResetPosition can return the player to where the scene placed it.
	/// </summary>
	private Vector3 startPosition;
	
	/// <summary>
	/// Seconds of invulnerability left after a hit. Hit sets it to 0.5 and ignores hits until
	/// Update has counted it down to zero or below.
	/// </summary>
	private float hitDelay = 0;
	
	
	void Start () {
		thisTransform = GetComponent<Transform>();
		thisMotor = GetComponent<Motor_GridMover>();
		thisAnimator = GetComponent<Player_Animator>();
		theseSFX = GetComponent<Player_SFX>();
		
		startPosition = new Vector3(thisTransform.position.x,thisTransform.position.y,thisTransform.position.z);
		
		// Seeds the aim with the spawn facing, so the motor has a direction before the mouse ray
		// first hits the player plane.
		targetLookDirection = thisTransform.forward;
	}
	
	void Update () {
		
		// A timeScale of 0 means paused; clearing the move direction stops the motor from
		// continuing in the last direction.
		if(!isPlayable || Time.timeScale == 0)
		{
			thisMotor.SetMoveDirection(InputDir.None);
			return;
		}
		
		GetInput();
		
		if(currentState == PlayerState.Blasting)		// if player is using Blast Attack
		{
			if(!isWaitingForBlast)						// have we already added blast animation?
			{
				if(PlayerData.GetBlast() >= 1)			// do we have enough blast to use attack?
				{
					thisAnimator.BlastAnimation();		// add blast animation
					isWaitingForBlast = true;
				}
				else
				{
					currentState = PlayerState.Normal;	// if we don't have enough blast, reset player state
				}
			}
			else if(thisAnimator.hasBlasted)			// if we have completed the blast animation
			{
				// PushEnemies checks the blast meter again, so the blast fires only if the meter
				// is still full when the animation reports hasBlasted.
				PushEnemies();							// push enemies away from player
				
				currentState = PlayerState.Normal;		// set player state back to normal
				isWaitingForBlast = false;				// reset isWaitingForBlast bool so we can use blast attack again
			}
			
			// Movement stays at None on every frame of the blast state, including the frames spent
			// waiting for the animation.
			inputDirection = InputDir.None;
			
			thisMotor.SetMoveDirection(inputDirection);
		}
		else
		{	
			// CheckShot acts only in the Shooting state, and the reset to Normal below makes each
			// Attack release fire once.
			CheckShot();								// check if player is firing
				
			thisMotor.SetMoveDirection(inputDirection);
			thisMotor.SetLookDirection(targetLookDirection);
	
			SetAnimationDirection();
			
			currentState = PlayerState.Normal;			// set player state back to normal
		}
		
		// These run after the state handling on every playable frame, whether or not a blast is in
		// progress.
		UpdatePowerUp();
		UpdateBlast();
		
		
		// check timer for hit delay
		if(hitDelay > 0)
		{
			hitDelay -= Time.deltaTime;
		}
		
		playerPosition = thisTransform.position;
	}
	
	public void SetPlayability(bool _isPlayable)
	{
		isPlayable = _isPlayable;
	}
	
	public bool GetPlayability()
	{
		return isPlayable;
	}
	
	void GetInput() {

		// see if arrow or wasd keys are pressed
		if(cInput.GetKey("Up"))
		{
			inputDirection = InputDir.Up;
		}
		else if(cInput.GetKey("Down"))
		{
			inputDirection = InputDir.Down;
		}
		else if(cInput.GetKey("Left"))
		{
			inputDirection = InputDir.Left;
		}
		else if(cInput.GetKey("Right"))
		{
			inputDirection = InputDir.Right;
		}
		else
		{
			inputDirection = InputDir.None;
		}
		
		// see if fire or blast are pressed. Using KeyDown bool so only one control can be active at a time
		if(cInput.GetKey("Attack"))
		{
			isFireDown = true;
		}
			
		if(cInput.GetKey("Special"))
		{
			isBlastDown = true;
		}
		
		// initialize firing or blasting with key up, to take back priority
		if(cInput.GetKeyUp("Attack")&&isFireDown&&!isWaitingForBlast)
		{
			currentState = PlayerState.Shooting;

			isFireDown = false;
		}
		else if(cInput.GetKeyUp("Special")&&isBlastDown)
		{
			currentState = PlayerState.Blasting;
		
			isBlastDown = false;
		}
		
		// compare player position with mouse ray - if we hit the player plane, find lookDirection toward that point
		Plane playerPlane = new Plane(Vector3.up, thisTransform.position);
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

		float hitdist = 0.0f;
		
		// Raycast returns false when the ray is parallel to the plane or points away from it;
		// targetLookDirection then keeps its previous value.
		if (playerPlane.Raycast (ray, out hitdist)) {
			Vector3 targetPoint = ray.GetPoint(hitdist);
			targetLookDirection = (targetPoint-thisTransform.position).normalized;
		}
		
	}
	
	void CheckShot()
	{
		// Chooses the fire method by active power-up; with no power-up the single bullet is fired.
		if(currentState == PlayerState.Shooting)
		{
			PowerUp type = PlayerData.GetPowerUp();
			
			if(type == PowerUp.SpreadShot)
			{
				FireSpreadBullet();
			}
			else if(type == PowerUp.BeamShot)
			{
				FireBeam();
			}
			else if(type == PowerUp.SpiralShot)
			{
				FireSpiral();
			}
			else
			{
				FireBullet();			
			}
		}
	}
	
	void FireBullet()
	{
		// A charge of zero or below does nothing here, not even resetting the charge.
		if(PlayerData.GetCharge() > 0)
		{
			GameObject newBullet;
			
			CColor bulletColor = PlayerData.GetColor();
			int charge = PlayerData.GetCharge();
			
			// Charge tiers are: 1 is a dud effect, 2 is _01, 3–4 is _02, 5–9 is _03, 10–14 is _04,
			// and 15 and above is the white _05 prefab. Because charge is above 0 here, the `<= 2`
			// test matches only 2. For example, a Red charge of 7 loads Prefabs/FX/Bullet_Red_03.
			if(charge == 1)
			{
				newBullet = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Dud_"+bulletColor.ToString()));
			}
			else if(charge <= 2)
			{
				newBullet = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_01"));
			
				GameObject newFlash = (GameObject) Instantiate(Resources.Load("Prefabs/FX/StaffFlash_"+bulletColor.ToString()));
				newFlash.transform.position = staffTransform.position;
				newFlash.transform.rotation = thisTransform.rotation;
			}
			else if(charge <= 4)
			{
				newBullet = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_02"));
				
				GameObject newFlash = (GameObject) Instantiate(Resources.Load("Prefabs/FX/StaffFlash_"+bulletColor.ToString()));
				newFlash.transform.position = staffTransform.position;
				newFlash.transform.rotation = thisTransform.rotation;
			}
			else if(charge <= 9)
			{
				newBullet = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_03"));
			
				GameObject newFlash = (GameObject) Instantiate(Resources.Load("Prefabs/FX/StaffFlash_"+bulletColor.ToString()));
				newFlash.transform.position = staffTransform.position;
				newFlash.transform.rotation = thisTransform.rotation;
			}
			else if(charge <= 14)
			{
				newBullet = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_04"));
			
				GameObject newFlash = (GameObject) Instantiate(Resources.Load("Prefabs/FX/StaffFlash_"+bulletColor.ToString()));
				newFlash.transform.position = staffTransform.position;
				newFlash.transform.rotation = thisTransform.rotation;
			}
			else
			{
				newBullet = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+(CColor.White).ToString()+"_05"));
			
				GameObject newFlash = (GameObject) Instantiate(Resources.Load("Prefabs/FX/StaffFlash_"+bulletColor.ToString()));
				newFlash.transform.position = staffTransform.position;
				newFlash.transform.rotation = thisTransform.rotation;
			}
			
			newBullet.transform.position = staffTransform.position;
			newBullet.transform.rotation = thisTransform.rotation;
			
			// Random.Range with int arguments excludes the upper bound, so the seed lies in
			// 0..99998.
			int bulletSeed = Random.Range(0,99999);
			
			// if we are dealing with a full power shot - set it to white charge
			if(charge >= PlayerData.fullCharge)
			{
				newBullet.GetComponent<Bullet_Controller>().StartBullet(thisTransform.forward,CColor.White,PlayerData.GetCharge(),bulletSeed);
			}
			// if starting charge is dud (incomplete charge) - don't add to bullet
			else if(charge != 1)
			{
				// Charge 1 skips StartBullet, so the dud prefab is placed but never launched.
				newBullet.GetComponent<Bullet_Controller>().StartBullet(thisTransform.forward,PlayerData.GetColor(),PlayerData.GetCharge(),bulletSeed);
			}
			
			// only add sfx if charge is > 1 (ie, this is a real bullet)
			if(charge > 1)
			{
				theseSFX.PlayNormalShot();
			}
			
			// The charge is spent on every shot, dud or not, before the animation and the
			// GameController message.
			PlayerData.SetCharge(0);
			
			thisAnimator.ShootAnimation();
			// Every fire method ends by asking the object named GameController to clear sigil
			// highlights.
			GameObject.Find("GameController").SendMessage("RemoveHighLightedSigils");
		}
	}
	
	void FireSpiral()
	{
		int charge = PlayerData.GetCharge();
		CColor spiralColor = PlayerData.GetColor();

		// Charge 1 spawns an unlaunched dud; a charge of zero or below spawns nothing but still
		// falls through to the reset and sigil message.
		if(charge == 1)
		{
			GameObject newSpiral = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Dud_"+spiralColor.ToString()));
			
			newSpiral.transform.position = staffTransform.position;
			newSpiral.transform.rotation = thisTransform.rotation;

			thisAnimator.ShootAnimation();
		}
		else if(charge >= 2)
		{
			GameObject newSpiral;
			
			// The spiral has no size tiers: any charge from 2 up to just below fullCharge uses the
			// coloured prefab, and full charge uses the white one.
			if(charge < PlayerData.fullCharge)
			{
				newSpiral = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Spiral_"+spiralColor.ToString()));
			}
			else
			{
				newSpiral = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Spiral_"+(CColor.White).ToString()));
			}
			
			newSpiral.transform.position = staffTransform.position;
			newSpiral.transform.rotation = thisTransform.rotation;
			
			
			// The flash keeps the player's colour even at full charge, while the projectile
			// switches to white.
			GameObject newFlash = (GameObject) Instantiate(Resources.Load("Prefabs/FX/StaffFlash_"+spiralColor.ToString()));
			newFlash.transform.position = staffTransform.position;
			newFlash.transform.rotation = thisTransform.rotation;
			
			int bulletSeed = Random.Range(0,99999);
			
			if(charge >= PlayerData.fullCharge)
			{
				// The spiral's own forward, copied from the player's rotation just above, is its
				// launch direction.
				newSpiral.GetComponent<Spiral_Controller>().StartBullet(newSpiral.transform.forward,CColor.White,charge,bulletSeed);
			}
			else
			{
				newSpiral.GetComponent<Spiral_Controller>().StartBullet(newSpiral.transform.forward,spiralColor,charge,bulletSeed);
			}
			
			theseSFX.PlaySpiralShot();
			
			thisAnimator.ShootAnimation();
		}
		
		PlayerData.SetCharge(0);
		GameObject.Find("GameController").SendMessage("RemoveHighLightedSigils");
	}
	
	void FireBeam()
	{
		int charge = PlayerData.GetCharge();
		CColor beamColor = PlayerData.GetColor();

		if(charge == 1)
		{
			GameObject newBeam = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Dud_"+beamColor.ToString()));
			
			newBeam.transform.position = staffTransform.position;
			newBeam.transform.rotation = thisTransform.rotation;
			
			thisAnimator.ShootAnimation();
		}
		else if(charge >= 2)
		{
			GameObject newBeam;
			
			// Beam tiers use the same thresholds as FireBullet: 2, up to 4, up to 9, up to 14,
			// then white _05.
			if(charge==2)
			{
				newBeam = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Beam_"+beamColor.ToString()+"_01"));
			}
			else if(charge <= 4)
			{
				newBeam = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Beam_"+beamColor.ToString()+"_02"));
			}
			else if(charge <= 9)
			{
				newBeam = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Beam_"+beamColor.ToString()+"_03"));
			}
			else if(charge <= 14)
			{
				newBeam = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Beam_"+beamColor.ToString()+"_04"));
			}
			else
			{
				newBeam = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Beam_"+(CColor.White).ToString()+"_05"));
			}
			
			newBeam.transform.position = staffTransform.position;
			newBeam.transform.rotation = thisTransform.rotation;
			
			GameObject newFlash = (GameObject) Instantiate(Resources.Load("Prefabs/FX/StaffFlash_"+beamColor.ToString()));
			newFlash.transform.position = staffTransform.position;
			newFlash.transform.rotation = thisTransform.rotation;
			
			int bulletSeed = Random.Range(0,99999);
			
			if(charge >= PlayerData.fullCharge)
			{
				newBeam.GetComponent<Beam_Controller>().StartBullet(newBeam.transform.forward,CColor.White,charge,bulletSeed);
			}
			else
			{
				newBeam.GetComponent<Beam_Controller>().StartBullet(newBeam.transform.forward,beamColor,charge,bulletSeed);
			}
			theseSFX.PlayBeamShot();
			
			thisAnimator.ShootAnimation();
		}
		
		PlayerData.SetCharge(0);
		GameObject.Find("GameController").SendMessage("RemoveHighLightedSigils");
	}
	
	void FireSpreadBullet()
	{
		int charge = PlayerData.GetCharge();
		CColor bulletColor = PlayerData.GetColor();
		
		if(charge == 1)
		{
			GameObject newBullet = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Dud_"+bulletColor.ToString()));
			
			newBullet.transform.position = staffTransform.position;
			newBullet.transform.rotation = thisTransform.rotation;

			thisAnimator.ShootAnimation();
		}
		else if(charge >= 2)
		{
			GameObject newBullet0;
			GameObject newBullet1;
			GameObject newBullet2;
			GameObject newBullet3;
			GameObject newBullet4;
			
			if(charge==2)
			{
				// All five bullets share one prefab tier, chosen by the same thresholds as
				// FireBullet.
				newBullet0 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_01"));
				newBullet1 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_01"));
				newBullet2 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_01"));
				newBullet3 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_01"));
				newBullet4 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_01"));
			}
			else if(charge <= 4)
			{
				newBullet0 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_02"));
				newBullet1 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_02"));
				newBullet2 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_02"));
				newBullet3 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_02"));
				newBullet4 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_02"));
			}
			else if(charge <= 9)
			{
				newBullet0 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_03"));
				newBullet1 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_03"));
				newBullet2 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_03"));
				newBullet3 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_03"));
				newBullet4 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_03"));
			}
			else if(charge <= 14)
			{
				newBullet0 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_04"));
				newBullet1 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_04"));
				newBullet2 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_04"));
				newBullet3 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_04"));
				newBullet4 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+bulletColor.ToString()+"_04"));
			}
			else
			{
				newBullet0 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+(CColor.White).ToString()+"_05"));
				newBullet1 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+(CColor.White).ToString()+"_05"));
				newBullet2 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+(CColor.White).ToString()+"_05"));
				newBullet3 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+(CColor.White).ToString()+"_05"));
				newBullet4 = (GameObject) Instantiate(Resources.Load("Prefabs/FX/Bullet_"+(CColor.White).ToString()+"_05"));
			}
			
			GameObject newFlash = (GameObject) Instantiate(Resources.Load("Prefabs/FX/StaffFlash_"+bulletColor.ToString()));
			newFlash.transform.position = staffTransform.position;
			newFlash.transform.rotation = thisTransform.rotation;
			
			newBullet0.transform.position = staffTransform.position;
			newBullet0.transform.rotation = thisTransform.rotation;
			
			newBullet1.transform.position = staffTransform.position;
			newBullet1.transform.rotation = thisTransform.rotation;
			// Rotating about world up by ±15 and ±30 degrees fans five shots 15 degrees apart
			// around the facing. For example, a player facing 0° fires at -30, -15, 0, 15 and 30.
			newBullet1.transform.Rotate(Vector3.up,15,Space.World);
			
			newBullet2.transform.position = staffTransform.position;
			newBullet2.transform.rotation = thisTransform.rotation;
			newBullet2.transform.Rotate(Vector3.up,30,Space.World);
			
			newBullet3.transform.position = staffTransform.position;
			newBullet3.transform.rotation = thisTransform.rotation;
			newBullet3.transform.Rotate(Vector3.up,-15,Space.World);
			
			newBullet4.transform.position = staffTransform.position;
			newBullet4.transform.rotation = thisTransform.rotation;
			newBullet4.transform.Rotate(Vector3.up,-30,Space.World);
			
			// Consecutive seeds bulletSeed through bulletSeed+4 give each bullet in the fan its
			// own seed.
			int bulletSeed = Random.Range(0,99999);
			
			// if we are dealing with a full power shot - set it to white charge
			if(charge >= PlayerData.fullCharge)
			{
				newBullet0.GetComponent<Bullet_Controller>().StartBullet(newBullet0.transform.forward,CColor.White,charge,bulletSeed);
				newBullet1.GetComponent<Bullet_Controller>().StartBullet(newBullet1.transform.forward,CColor.White,charge,bulletSeed+1);
				newBullet2.GetComponent<Bullet_Controller>().StartBullet(newBullet2.transform.forward,CColor.White,charge,bulletSeed+2);
				newBullet3.GetComponent<Bullet_Controller>().StartBullet(newBullet3.transform.forward,CColor.White,charge,bulletSeed+3);
				newBullet4.GetComponent<Bullet_Controller>().StartBullet(newBullet4.transform.forward,CColor.White,charge,bulletSeed+4);
			}
			else
			{
				newBullet0.GetComponent<Bullet_Controller>().StartBullet(newBullet0.transform.forward,PlayerData.GetColor(),charge,bulletSeed);
				newBullet1.GetComponent<Bullet_Controller>().StartBullet(newBullet1.transform.forward,PlayerData.GetColor(),charge,bulletSeed+1);
				newBullet2.GetComponent<Bullet_Controller>().StartBullet(newBullet2.transform.forward,PlayerData.GetColor(),charge,bulletSeed+2);
				newBullet3.GetComponent<Bullet_Controller>().StartBullet(newBullet3.transform.forward,PlayerData.GetColor(),charge,bulletSeed+3);
				newBullet4.GetComponent<Bullet_Controller>().StartBullet(newBullet4.transform.forward,PlayerData.GetColor(),charge,bulletSeed+4);
			}
	
			theseSFX.PlayNormalShot();
			
			thisAnimator.ShootAnimation();
		}
		
		PlayerData.SetCharge(0);
		GameObject.Find("GameController").SendMessage("RemoveHighLightedSigils");
	}
	
	
	void UpdatePowerUp()
	{
		// The timer runs only while a power-up is active. Once it is at zero or below, the next
		// frame clears the power-up.
		if(PlayerData.GetPowerUp() != PowerUp.None)
		{
			float powerTime = PlayerData.GetPowerUpTime();
			
			if(powerTime > 0)
			{
				powerTime -= Time.deltaTime;
				PlayerData.SetPowerUpTime(powerTime);
			}
			else
			{
				PlayerData.SetPowerUp(PowerUp.None);
				PlayerData.SetPowerUpTime(0);
			}
		}
	}
	
	void UpdateBlast()
	{
		float blast = PlayerData.GetBlast();
		
		if(blast < 1)
		{
			// Refills at 0.03 per second, so an empty meter reaches 1 after about 33 seconds of
			// playable time. The last step can leave it slightly above 1.
			blast+=Time.deltaTime * 0.03f;
			PlayerData.SetBlast(blast);
		}
	}
	
	void PushEnemies()
	{
		if(PlayerData.GetBlast() >= 1)
		{
			GameObject newBlast = (GameObject) Instantiate(Resources.Load("Prefabs/FX/RadialBlast"));
			// The blast sits at height 0.3 under the staff's horizontal position. BroadcastMessage
			// calls StartBlast on the prefab root and all its children.
			newBlast.transform.position = new Vector3(staffTransform.position.x, 0.3f,staffTransform.position.z);
			newBlast.BroadcastMessage("StartBlast");
			
			theseSFX.PlayNormalShot();
			// Spending the whole meter restarts the roughly 33-second refill in UpdateBlast.
			PlayerData.SetBlast(0);
		}
	}
	
	public void ResetPosition()
	{
		thisTransform.position = startPosition;
	}
	
	public void Hit()
	{
		// Hits within 0.5 seconds of the last counted hit are ignored.
		if(hitDelay <= 0)
		{
			PlayerData.SetHealth(PlayerData.GetHealth()-1);
			
			GameObject newParticle = (GameObject) Instantiate(Resources.Load("Prefabs/FX/PlayerHit"));
			newParticle.transform.position = thisTransform.position + Vector3.up;
			hitDelay = 0.5f;
		
			// Health of zero or below plays the death sound and animation instead of the hurt
			// ones.
			if(PlayerData.GetHealth() > 0)
			{
				theseSFX.PlayHurt();
				thisAnimator.HurtAnimation();
			}
			else
			{
				theseSFX.PlayDead();
				thisAnimator.DieAnimation();
			}
			
			// Reaches Player_Color.AddHurtColor on this object or its children;
			// DontRequireReceiver avoids an error when no receiver exists.
			thisTransform.BroadcastMessage("AddHurtColor",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void SetAnimationDirection()
	{
		// The default axes match Up, so with no input the angle is measured against world forward.
		Vector3 animDir = Vector3.forward;
		Vector3 animSide = Vector3.right;
		
		if(inputDirection == InputDir.Up)
		{
			animDir = Vector3.forward;
			animSide = Vector3.right;
		}
		else if(inputDirection == InputDir.Down)
		{
			animDir = -Vector3.forward;
			animSide = -Vector3.right;
		}
		else if(inputDirection == InputDir.Left)
		{
			animDir = -Vector3.right;
			animSide = Vector3.forward;
		}
		else if(inputDirection == InputDir.Right)
		{
			animDir = Vector3.right;
			animSide = -Vector3.forward;
		}
		
		// draw 2 lines, forward and side, and compare the look direction against them both
		float dirAngle = Vector3.Angle(new Vector3(targetLookDirection.x,0,targetLookDirection.z), animDir);
		float sideAngle = Vector3.Angle(new Vector3(targetLookDirection.x,0,targetLookDirection.z), animSide);
		
		float totalAngle=0;
	
		// if angle is <90 we are biased towards the front waypoint
		if(sideAngle < 90f)
		{
			totalAngle = dirAngle;
		}
		// if angle is >90 we are biased towards the back waypoint (this indicates we need to play a "turn-around" animation)
		else
		{
			totalAngle = -dirAngle;
		}
		
		
		// The motor's isInMotion, not the key state, decides whether the walk animation plays.
		if(thisMotor.isInMotion)
		{
			thisAnimator.SetMoveAnimation(true, totalAngle);
		}
		else
		{
			thisAnimator.SetMoveAnimation(false, totalAngle);
		}
	}
	
	/// <summary>
	/// Paired with ResumeMovement: this freezes the animation into a pose facing the camera, and
	/// ResumeMovement restores the animation and the motor's rotation.
	/// </summary>
	public void StrikePose()
	{
		thisAnimator.PoseAnimation();
		thisMotor.FaceCamera();
	}
	
	public void ResumeMovement()
	{
		thisAnimator.ResumeAnimation();
		thisMotor.ResumeRotation();
	}
	
	
	/// <summary>
	/// GetInput sets Shooting or Blasting, and Update returns the state to Normal once the action
	/// is handled.
	/// </summary>
	private enum PlayerState
	{
		Normal = 0,
		Shooting = 1,
		Blasting = 2,
		Hurt = 3,
		Dying = 4
	}
}
