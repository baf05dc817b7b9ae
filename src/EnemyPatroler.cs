/*
 * Drives the NavMeshAgent either through the target waypoints in order, wrapping back to the
 * first, or to random NavMesh points near itself, waiting a cooldown after arriving at each one.
 * Path mode wins if both flags are set. onTarget records arrival and gates when the next
 * destination is set.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyPatroler : MonoBehaviour
{
    [Header("Patrol Mode")]
    public bool isPathPatrolling;
    public bool isAreaPatrolling;
    [Header("Target Info")]
    public GameObject[] target;
    public int currentTarget;
    [HideInInspector]
    public bool onTarget = true;
    [HideInInspector]
    public NavMeshAgent agent;
    /// <summary>
    /// Used both as the radius of the random sphere and as the NavMesh sampling distance.
    /// </summary>
    private int walkRadius = 300;

    [Header("CoolDown")]
    public float maxCooldownTime = 3f;
    public float minCooldownTime = 1f;
    private float cooldownTimer;
    [HideInInspector]
    public float currentCooldownTimer;
    /// <summary>
    /// Makes sure the cooldown is rolled only on the first arrival frame after each new
    /// destination.
    /// </summary>
    private bool once = true;
    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        Patrol();
    }

    // Check which patrol script is active
    private void Patrol()
    {
        if (isPathPatrolling)
        {
            StrictPatrolling();
        }
        else if (isAreaPatrolling)
        {
            AreaPatrolling();
        }
    }

    //Go from waypoint to waypoint
    private void StrictPatrolling()
    {
        if(target.Length != 0)
        {
            // On arrival go on to the next waypoint; cooldownTimer is only set by area patrolling
            if (!onTarget && !agent.pathPending && agent.remainingDistance <= agent.stoppingDistance)
            {
                // Arrival also requires having no path or standing still, not only being within
                // stopping distance.
                if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
                {
                    onTarget = true;
                    currentTarget++;
                }
            }
            if (currentCooldownTimer > 0 && onTarget)
            {
                currentCooldownTimer -= Time.deltaTime;
            }

            if (onTarget && currentCooldownTimer <= 0)
            {
                
                // With 3 targets, reaching index 2 makes currentTarget 3, which wraps back to 0.
                if (currentTarget >= target.Length)
                {
                    currentTarget = 0;
                    agent.SetDestination(target[currentTarget].transform.position);

                }
                agent.SetDestination(target[currentTarget].transform.position);
                currentCooldownTimer = cooldownTimer;
                onTarget = false;

            }
        }

    }

    // Go to random areas and have coolodown
    private void AreaPatrolling()
    {
        // The cooldown only runs down while the enemy stands at its target.
        if (currentCooldownTimer > 0 && onTarget)
        {
            currentCooldownTimer -= Time.deltaTime;
        }

        // A fresh random point within walkRadius of the enemy is made each frame, but it is used
        // only when a new destination is due.
        Vector3 randomPos = Random.insideUnitSphere * walkRadius;
        randomPos += transform.position;

        // SamplePosition snaps the point to the nearest NavMesh position within walkRadius using
        // area mask 1; if none is found, it retries next frame.
        if (currentCooldownTimer <= 0 && NavMesh.SamplePosition(randomPos, out NavMeshHit hit, walkRadius, 1) && onTarget)
        {
            agent.SetDestination(hit.position);
            currentCooldownTimer = cooldownTimer;
            onTarget = false;
            once = true;
        }

        if (!agent.pathPending && agent.remainingDistance <= agent.stoppingDistance)
        {
            if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
            {
                onTarget = true;
                if (once)
                {
                    // A float between the minimum and maximum, for example 1 to 3 seconds.
                    cooldownTimer = Random.Range(minCooldownTime, maxCooldownTime);
                }
                once = false;
            }
        }
    }
}
