/*
 * Reports a level win once, the first time a Player-tagged collider enters the trigger.
 */
using UnityEngine;

public class Level_WinTrigger : MonoBehaviour {
	private bool isTriggered = false;

	public void OnTriggerEnter(Collider _other)
	{
		if(_other.transform.tag == "Player" && !isTriggered)
		{
			ArenaClear();
			isTriggered = true;
		}
	}

	public void ArenaClear()
	{
		GameObject.Find("GameController").SendMessage("LevelWon");
	}
}
