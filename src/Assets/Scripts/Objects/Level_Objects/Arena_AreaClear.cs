/*
 * Raises all gates at startup. StartArena sends UnSpawn to every NPC-tagged object and records the
 * kill count, and once that count has grown by the number of spawn points, Update lowers the gates
 * and removes this object.
 */
using UnityEngine;


public class Arena_AreaClear : MonoBehaviour {
    public GameObject[] gates = new GameObject[3];

    public Transform[] spawnPoints = new Transform[3];
    private int numOfEnemiesKilledStart;

    private bool isActivated = false;

    // Use this for initialization
    void Start() {
        foreach(GameObject currentGate in gates) {
            currentGate.SendMessage("RaiseGate");
        }   
    }

    public void StartArena() {
        Debug.Log("Road Started"); 

        GameObject[] enemyArray = GameObject.FindGameObjectsWithTag("NPC");
        foreach (GameObject currentEnemy in enemyArray)
        {
            currentEnemy.SendMessage("UnSpawn");
        }

        numOfEnemiesKilledStart = Level_Stats.enemiesKilled;
        isActivated = true;
    }

    // Update is called once per frame
    void Update() {
        if (!isActivated) {
            return;
        }

        // For example, with 12 kills recorded at start and 3 spawn points, the gates lower when
        // the kill count equals 15.
        if (Level_Stats.enemiesKilled == numOfEnemiesKilledStart + spawnPoints.Length)
        {
            foreach (GameObject currentGate in gates)
            {
                currentGate.SendMessage("LowerGate");
            }
            Destroy(gameObject);
        }
    }
}
