using UnityEngine;
using UnityEngine.AI;

public class EnemyEngegament : MonoBehaviour
{
    public float engagementDistance = 5f; // How close the enemy will try to approach before ending engagement 
    /// <summary>
    /// Infinity means the engagement never ends until EnemyLogicManager writes a finite time.
    /// </summary>
    public float engagementTime = Mathf.Infinity; // Set to infinity as its controlled by another script
    [HideInInspector]
    public bool finishedEngaging;
    private bool isEngaging = false;
    private float engageTimer;
    private GameObject player;
    private NavMeshAgent agent;
    // Start is called before the first frame update
    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        player = GameObject.FindWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // The timer is captured once on start; engagementTime written later does not extend the
        // current run until StopEngagement resets isEngaging.
        if (!isEngaging) // Gets the timer running
        {
            isEngaging = true;
            engageTimer = engagementTime;
        }
        if (isEngaging) // Does the actual script stuff
        {
            MoveTowardsEnemy();

            engageTimer -= Time.deltaTime;
            // finishedEngaging is never cleared here, so after the first timeout the owner reads
            // it as finished on every later decision.
            if (engageTimer <= 0)
            {
                StopEngagement();
            }
        }
    }

    void MoveTowardsEnemy()
    {
        // Move towards the enemy if the distance is greater than the engagement distance
        if (Vector3.Distance(transform.position, player.transform.position) > engagementDistance)
        {
            agent.isStopped = false;
            agent.SetDestination(player.transform.position);
        }
        else // Stop rubbing against the opponent like a teenager unloading his shimmy
        {
            agent.isStopped = true;
        }
    }
    void StopEngagement() // Clean up
    {
        agent.isStopped = true;
        finishedEngaging = true;
        isEngaging = false;
    }
}
