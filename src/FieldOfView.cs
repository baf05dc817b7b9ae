using System.Collections;
using UnityEngine;

public class FieldOfView : MonoBehaviour
{
    public float radius = 20f;
    public float angle = 90f;
    public LayerMask obstructionMask;
    [HideInInspector]
    public Transform target;
    [HideInInspector]
    public bool canSeePlayer;
    [HideInInspector]
    public float distanceToTarget;
    [HideInInspector]
    public float detectionLevel;

    // Start is called before the first frame update
    void Start()
    {
        target = GameObject.FindWithTag("Player").transform;
        StartCoroutine(FOVRoutine());
    }

    private IEnumerator FOVRoutine()
    {
        // Looks for the player every 2/10 seconds to decrease computer workloads
        WaitForSeconds wait = new WaitForSeconds(0.2f);
        while (true)
        {
            yield return wait;
            FieldOfViewCheck();
        }
    }

    private void FieldOfViewCheck()
    {
        Vector3 directionToTarget = target.position - transform.position;
        distanceToTarget = directionToTarget.magnitude;

        // Seen when within the radius, inside the view cone and nothing on the obstruction mask is in the way
        canSeePlayer = distanceToTarget <= radius
            && Vector3.Angle(transform.forward, directionToTarget) < angle / 2f
            && !Physics.Raycast(transform.position, directionToTarget, distanceToTarget, obstructionMask);

        // The closer the player the faster the detection; at the edge of the radius it is 1 per second
        detectionLevel = canSeePlayer ? radius / distanceToTarget : 0f;
    }
}
