/*
 * Sends Hit up the hierarchy when an NPC- or Weapon-tagged collider enters.
 */
using UnityEngine;

public class Player_Trigger : MonoBehaviour
{
  void OnTriggerEnter(Collider other)
  {
    if(other.transform.tag == "NPC" || other.transform.tag == "Weapon")
    {
      SendMessageUpwards("Hit");
    }
  }
}
