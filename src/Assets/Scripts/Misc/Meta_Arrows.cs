/*
 * Once ArenaClear runs, stores its own XZ position as the destination, finds the player and the
 * GUI controller, and then each frame computes the signed angle from the world +X axis to the
 * direction from the player to this object. When the player's trigger touches it, it hides this
 * arrow and every other listed arrow and then destroys itself.
 */
using UnityEngine;

public class Meta_Arrows : MonoBehaviour
{
	public 	 int arrowNumber = 1;

    private GUI_Controller guiController;
	
	private float angle = 0.0f;

    private Vector2 source;
    private Vector2 direction = Vector2.zero;
    private Vector2 destination;

    private bool isActivated = false;

    private Transform target;

    private Vector3 crossProduct;

	public	GameObject[]		otherArrows = new GameObject[0];

    void Update()
    {
        if (!isActivated)
        {
            return;
        }

        source = new Vector2(target.position.x, target.position.z);
        direction = (destination - source).normalized;
        angle = Vector2.Angle(new Vector2(1.0f, 0.0f), direction);

        // The cross product's y component equals minus the direction's z, so any direction toward
        // +Z is negated; for example, direction (0, 1) gives 90°, which becomes -90°.
        crossProduct = Vector3.Cross(new Vector3(1.0f, 0.0f, 0.0f), new Vector3(direction.x, 0.0f, direction.y));

        if (crossProduct.y < 0.0f)
        {
            angle = -angle;
        }
    }

    public void OnTriggerEnter(Collider _other)
    {
		string tag = _other.transform.tag;

        switch(tag) {
            case "PlayerTrigger":
                HideArrow();
                
				foreach(GameObject currentArrow in otherArrows) {
					if(currentArrow != null) {
						currentArrow.SendMessage("HideArrow");
					}
				}
				
				Destroy(gameObject);
                break;
            default:
                break;
        }
    }

    public void ArenaClear()
    {
        destination = new Vector2(transform.position.x, transform.position.z);
        guiController = GameObject.Find("GameController").GetComponent<GUI_Controller>();
        target = GameObject.FindGameObjectWithTag("Player").transform;
        isActivated = true;
    }

    /// <summary>
    /// guiController is assigned only in ArenaClear, so ArenaClear is expected to have run first.
    /// </summary>
    public void HideArrow()
    {
        guiController.HideArrows();
        isActivated = false;
    }
}
