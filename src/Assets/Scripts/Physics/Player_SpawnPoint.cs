/*
 * Reports its position as the player spawn to GameController, then destroys itself.
 */
using UnityEngine;

public class Player_SpawnPoint : MonoBehaviour
{
    void Start() {
        GameObject.Find("GameController").SendMessage("SetPlayerSpawnPoint", transform.position);
        
        Destroy(gameObject);
    }
}
