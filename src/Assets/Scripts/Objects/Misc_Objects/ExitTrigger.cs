/*
 * When the player's trigger collider enters, sends HideArrows to parentTransform and removes
 * itself.
 */
using UnityEngine;


public class ExitTrigger : MonoBehaviour
{
    public Transform parentTransform;


    public void OnTriggerEnter(Collider _other)
    {
        if (_other.transform.tag == "PlayerTrigger")
        {
            parentTransform.SendMessage("HideArrows");
            Destroy(gameObject);
        }
    }
}
