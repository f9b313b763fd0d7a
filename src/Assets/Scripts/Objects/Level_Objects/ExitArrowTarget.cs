/*
 * Starts 2 units below its placed height and returns to it on ArenaClear. ArenaClear also shows
 * GUI arrow 1 or 2 and finds the player. While active, each frame sends the nearest exit target's
 * position to that GUI arrow. HideArrows only sets a flag; the next Update then tells the other
 * exits to destroy themselves, hides the arrows on GameController and destroys this object.
 */
using UnityEngine;

using System.Collections.Generic;

public class ExitArrowTarget : MonoBehaviour
{
    public List<Transform> exitTargets = new List<Transform>();
    public List<Transform> otherExits = new List<Transform>();

    public int ExitNumber = 1;

    private Transform playerTransform;
    private Transform guiTransform;
    private Transform thisTransform;

	private bool isActive = false;
    private bool isFinished = false;

    // Use this for initialization
    void Start()
    {
		thisTransform = transform;
		// This 2-unit drop is undone exactly by ArenaClear.
		thisTransform.position += new Vector3(0.0f, -2.0f, 0.0f);
    }

    // Update is called once per frame
    void Update()
    {
        if(isFinished) {
            foreach(Transform exit in otherExits) {
                exit.SendMessage("DestroySelf");
            }
            GameObject.Find("GameController").SendMessage("HideArrows");
            Destroy(gameObject);
            return;
        }
    
        if(!isActive)
        {
            return;
        }

        Vector3 currentTargetPos = exitTargets[0].position;
        foreach (Transform currentExitPoint in exitTargets)
        {
            // Squared distances compare the same as real distances without a square root.
            if ((currentExitPoint.position - playerTransform.position).sqrMagnitude < (currentTargetPos - playerTransform.position).sqrMagnitude)
            {
                currentTargetPos = currentExitPoint.position;
            }
        }
        // Snaps an axis to the player's value when it is within 0.575, so the arrow points
        // straight along the other axis; for example, player x 4.3 and target x 4.7 give x 4.3.
        if (Mathf.Abs(currentTargetPos.x - playerTransform.position.x) < 0.575f)
        {
            currentTargetPos.x = playerTransform.position.x;
        }
        if (Mathf.Abs(currentTargetPos.z - playerTransform.position.z) < 0.575f)
        {
            currentTargetPos.z = playerTransform.position.z;
        }

        guiTransform.SendMessage("SetTarget", currentTargetPos);
    }

    public void ArenaClear() {
		isActive = true;
		thisTransform.position += new Vector3(0.0f, 2.0f, 0.0f);
        
        // Any ExitNumber other than 1 uses the second arrow.
        if(ExitNumber == 1) {
            GameObject.Find("GameController").SendMessage("ShowArrow01");
            guiTransform = GameObject.Find("Message_Arrow_01").transform;
        }
        else {
            GameObject.Find("GameController").SendMessage("ShowArrow02");
            guiTransform = GameObject.Find("Message_Arrow_02").transform;
        }
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
    }

    public void HideArrows() {
        isFinished = true;
    }

    public void DestroySelf() {
        Destroy(gameObject);
    }
}
