/*
 * Steps an object across a grid of tiles, one tile at a time, using a chain of iTween moves that
 * keeps running once SetUpMotor starts it. Each step begins in NewTween, which latches the latest
 * input and checks the neighbouring tile. MoveToTile then tweens to the halfway point, and
 * MidTween tweens on to the tile, whose completion calls NewTween again. A blocked or empty
 * direction goes through StayOnTile instead, a near-instant tween that also calls NewTween.
 * SetMoveDirection only stores input for the next tile boundary, while Update turns the object
 * toward a look direction every frame, apart from the tween chain.
 */
using UnityEngine;
using System.Collections.Generic;
 
public class Motor_GridMover : MonoBehaviour 
{
	private CharacterController thisController;
	
	private List<Vector2> TileList;
	
	public bool isMoving;
	public bool isPosing;
	public bool isInMotion;
	
	private float tileSize = 1f;
	
	/// <summary>
	/// Latest input, read only when a step starts (NewTween) and at the halfway point (MidTween),
	/// so changing it mid-step never redirects the current step.
	/// </summary>
	private InputDir newestDirection= InputDir.None;
	private InputDir registeredDirection= InputDir.None;
	/// <summary>
	/// Direction of the step before the current one; when it matches the current one, the first
	/// half of the step runs linear instead of easing in.
	/// </summary>
	private InputDir previousDirection= InputDir.None;
	
	private Vector3 startPosition;
	private Vector3 endPosition;
	private Vector3 midPosition;
	private Vector3[] tweenSteps;
	
	private Vector2 endTile;
	private Vector2 startTile;

	private Vector3 targetPosition;
	private Vector3 lookDirection;
	
	private float verticalPosition = 0.1f;
	private float turnSpeed = 800f;
	private float easeTime = 0.14f;
	private float linearTime = 0.09f;
	
//-------------------------------------------------------------------------------------
#region SET UP
	
	void Awake()
	{
		thisController = GetComponent<CharacterController>();
		lookDirection = thisController.transform.forward;
		
		iTween.Init(gameObject);		// Establish empty base tween for gameObject to avoid errors in Motor
	}
	
	
	/// <summary>
	/// Must run after Awake, since it uses the cached controller. It starts the tween chain, and
	/// the starting tile becomes both start and end so the first NewTween begins from it.
	/// </summary>
	public void SetUpMotor(List<Vector2> _tileList, Vector2 _startingTile)
	{
		TileList = _tileList;
		
		startTile = _startingTile;
		endTile = _startingTile;
		startPosition = thisController.transform.position;
		
		NewTween();
	}
	
#endregion
//-------------------------------------------------------------------------------------
#region CONTROLS
	
	public void SetMoveDirection(InputDir _direction)
	{
		newestDirection = _direction;
	}
	
#endregion
//-------------------------------------------------------------------------------------
#region TWEENS

	private void NewTween()
	{
		// Register last direction on endpoint:
		previousDirection = registeredDirection;
		// Latching here means a step always finishes in the direction it started with.
		registeredDirection = newestDirection;
		
		startTile = endTile;
		startPosition = transform.position;
		
		if(registeredDirection == InputDir.Left)
		{
			// Tile x maps to world x and tile y to world z (see MoveToTile), so Left/Right change
			// x and Up/Down change y.
			Vector2 nextTile = new Vector2(startTile.x-1, startTile.y);
			
			if(CheckTileStatus(nextTile))
				MoveToTile(nextTile);
			else
				StayOnTile();
		}
		else if(registeredDirection == InputDir.Right)
		{
			Vector2 nextTile = new Vector2(startTile.x+1, startTile.y);
			if(CheckTileStatus(nextTile))
				MoveToTile(nextTile);
			else
				StayOnTile();
		}
		else if(registeredDirection == InputDir.Down)
		{
			Vector2 nextTile = new Vector2(startTile.x, startTile.y-1);
			if(CheckTileStatus(nextTile))
				MoveToTile(nextTile);
			else
				StayOnTile();
		}
		else if(registeredDirection == InputDir.Up)
		{
			Vector2 nextTile = new Vector2(startTile.x, startTile.y+1);
			if(CheckTileStatus(nextTile))
				MoveToTile(nextTile);
			else
				StayOnTile();
		}
		else
		{
			// With no input the chain stays alive through StayOnTile's 0.001 s tween, which polls
			// for a new direction on each completion.
			StayOnTile();
		}
	}
	
	
	/// <summary>
	/// Holding the same direction keeps both halves at 0.09 s linear, so a continuous run covers a
	/// tile in 0.18 s. Starting from rest uses 0.14 s easeInSine to the midpoint, and letting go
	/// uses 0.14 s easeOutSine to stop on the tile.
	/// </summary>
	private void MidTween()
	{
		// Check if same direction press, then use linear time
		if(registeredDirection == newestDirection)
			iTween.MoveTo(gameObject, iTween.Hash("position", endPosition, "time", linearTime, "easetype", "linear", "oncomplete", "NewTween"));
		else
		 	iTween.MoveTo(gameObject, iTween.Hash("position", endPosition, "time", easeTime, "easetype", "easeOutSine", "oncomplete", "NewTween"));
	}
	
	
	private void MoveToTile(Vector2 _nextTile)
	{
		isInMotion = true;
		
		endTile = _nextTile;
		
		// Calculate path:
		endPosition = new Vector3(endTile.x*tileSize, verticalPosition, endTile.y*tileSize);
		// Example: from (2, 0.1, 3) moving Right to tile (3, 3), endPosition is (3, 0.1, 3) and
		// midPosition is (2.5, 0.1, 3).
		midPosition = (endPosition + startPosition) / 2;

		// Start movement to the midpoint:
		if(registeredDirection == previousDirection)
			iTween.MoveTo(gameObject, iTween.Hash("position", midPosition, "time", linearTime, "easetype", "linear", "oncomplete", "MidTween"));
		else
	 		iTween.MoveTo(gameObject, iTween.Hash("position", midPosition, "time", easeTime, "easetype", "easeInSine", "oncomplete", "MidTween"));
	}
	
	
	private void StayOnTile()
	{
		isInMotion = false;
		
		// Pointing endTile back at startTile keeps the next NewTween starting from the same tile.
		endTile = startTile;
		endPosition = startPosition;
		
		iTween.MoveTo(gameObject, iTween.Hash("position", endPosition, "time", 0.001f, "oncomplete", "NewTween"));
	}
	
#endregion
//-------------------------------------------------------------------------------------
#region UTILITIES
	
	private bool CheckTileStatus(Vector2 _tile)
	{
		// A tile is walkable only if its exact coordinate is in TileList and the line between the
		// two tile centres, 0.5 units up, hits nothing tagged Block; a hit on anything else still
		// allows the move. Tile coordinates are used directly as world x/z here, which lines up
		// with endPosition because tileSize is 1.
		if(TileList.Contains(_tile))
		{
			// Blocked by walls in between:
			Debug.DrawLine(new Vector3(startTile.x, 0.5f, startTile.y), new Vector3(_tile.x, 0.5f, _tile.y));
			RaycastHit hit;
			if (Physics.Linecast (new Vector3(startTile.x, 0.5f, startTile.y), new Vector3(_tile.x, 0.5f, _tile.y), out hit))
			{
				if(hit.transform.tag == "Block")
					return false;
				else
					return true;
			}
			
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public void FaceCamera()
	{
		// Update then turns toward world -Z at half speed, 400 degrees per second, until
		// ResumeRotation is called.
		isPosing = true;
	}
	
	public void ResumeRotation()
	{
		isPosing = false;
	}
	
		
	// Let this call on Update because need smooth turn to direction sent via script:
	void Update()
	{
		// Rotate to look in pose direction:
		if(isPosing)
			thisController.transform.forward = Vector3.RotateTowards(thisController.transform.forward, -Vector3.forward, turnSpeed*0.5f*Mathf.Deg2Rad*Time.deltaTime, 1000f);
		else
			thisController.transform.forward = Vector3.RotateTowards(thisController.transform.forward, lookDirection, turnSpeed*Mathf.Deg2Rad*Time.deltaTime, 1000f);
	}
	
	/// <summary>
	/// Update turns toward this at up to 800 degrees per second, so a 180-degree turn takes about
	/// 0.23 s.
	/// </summary>
	public void SetLookDirection(Vector3 _direction)
	{
		lookDirection = _direction;
	}
	
#endregion
}
