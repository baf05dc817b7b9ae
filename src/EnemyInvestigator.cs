using UnityEngine;
using UnityEngine.AI;

public class EnemyInvestigator : MonoBehaviour
{
    public GameObject InvestigationArea;

    public float Scale = 5f;     // Expanding the scale as a whole

    [HideInInspector]
    public bool investigationCompleted = true;
    private NavMeshAgent agent;
    private Vector3 investigationPoint;
    private GameObject currentArea;
    private bool isInvestigating;

    // Start is called before the first frame update
    void Start()
    {
        // Searches parents too, so the agent can live on an ancestor object.
        agent = GetComponentInParent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isInvestigating && !investigationCompleted)
        {
            // Check if the agent has reached its destination

            if (!agent.pathPending && agent.remainingDistance <= agent.stoppingDistance)
            {
                // Arrival needs the agent to be within stopping distance and also stopped or
                // pathless, so a moving pass-through does not finish it.
                if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f)
                {
                    // Marking complete lets EnemyLogicManager start a fresh investigation on a
                    // later frame.
                    investigationCompleted = true;

                    // Destroying the are it created after the enemies finished looking at it
                    if (currentArea != null)
                    {
                        Destroy(currentArea);
                    }

                }
            }
        }
    }

    public void Investigate(Transform areaTransform)
    {
        // Prep for investigation if there is one already destory the old one then making a new area to look around
        investigationCompleted = false;
        isInvestigating = true;

        // Cleaning the old area
        if (currentArea != null)
        {
            Destroy(currentArea);
        }
        currentArea = Instantiate(InvestigationArea, areaTransform.position, Quaternion.identity); // making it have the right position
        // Y is fixed at 2, so Scale widens only the horizontal extent.
        currentArea.transform.localScale = new Vector3(Scale, 2, Scale); // making it modifity by the major scaling factor

        // making bounds so the enemies have areas when to look at
        var bounds = currentArea.GetComponent<Collider>().bounds;


        // The point lies on the bottom face of the area's bounds, at a random X and Z; the agent's
        // destination is projected onto the navmesh.
        investigationPoint = new Vector3(
            Random.Range(bounds.min.x, bounds.max.x),
            bounds.min.y,
            Random.Range(bounds.min.z, bounds.max.z)
        );
        agent.SetDestination(investigationPoint);
    }

    private void OnDisable()
    {
        // Destroying null is ignored by Unity, so this is harmless when no area exists.
        Destroy(currentArea);
    }
}
