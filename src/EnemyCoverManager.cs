using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemyCoverManager : MonoBehaviour
{
    public LayerMask targetMask; // Checks for Cover target
    public float radius = 30f; // Cover Detection Radius
    [HideInInspector]
    public Collider[] collidersFound;
    [HideInInspector]
    public GameObject[] allCovers;
    [HideInInspector]
    public NavMeshAgent agent;
    private GameObject player;
    private Cover claimedCover;

    // Start is called before the first frame update
    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        player = GameObject.FindWithTag("Player");
        allCovers = GameObject.FindGameObjectsWithTag("Cover");
        // allCovers is captured once in Awake, so covers added later are never scored or reset.
        StartCoroutine(FindCoverRoutine());
    }

    private IEnumerator FindCoverRoutine()
    {
       // Looks for covers every 2/10 seconds to decrease computer workloads
        WaitForSeconds wait = new WaitForSeconds(0.2f);
        while (true)
        {
            yield return wait;
            FindCover();
        }
    }

    private void FindCover()
    {
        // Look for cover
        collidersFound = Physics.OverlapSphere(transform.position, radius, targetMask);

        // If no cover found when also reset all covers stored
        foreach(GameObject cover in allCovers)
        {
            // Every cover is reset before the sphere results are applied, so covers outside this
            // radius end up unavailable, with a distance of 100.
            cover.GetComponent<Cover>().enemyDistancePoint = 100f;
            cover.GetComponent<Cover>().availableCover = false;
        }


        // If cover found lock if the cover direction facing away from player is avaliable and feed information onto the script on the cover
        if (collidersFound.Length > 0)
        {
            foreach (Collider col in collidersFound)
            {
                
                // Distance is measured from the player, not this enemy; MoveToCover compares it
                // against the target point.
                col.gameObject.GetComponent<Cover>().enemyDistancePoint = Vector3.Distance(player.transform.position, col.transform.position);
                //loooking for cover
                Vector3 directionFromPlayer = col.transform.position - player.transform.position;
                // The ray has no length or mask, so it stops at the first collider of any kind
                // between the player and the cover.
                if (Physics.Raycast(player.transform.position, directionFromPlayer, out RaycastHit hitInfo))
                {
                    // Check if the ray hit the child of the parent object
                    if (hitInfo.collider.CompareTag("Cover"))
                    {
                        // A cover-tagged hit means the player's ray reaches a cover first, so this
                        // one is treated as exposed.
                        col.GetComponent<Cover>().availableCover = false;
                    }
                    else
                    {
                        // Raycast hit the parent or none
                        col.GetComponent<Cover>().availableCover = true;
                       
                    }
                }
            }
        }
        else
        {
            Debug.Log("No Cover Found, You either fucked up or forget to set the Target Mask");
        }
        
    }
    public void MoveToCover(float targetPoint)
    {
        // Calculate distance between player and cover once if the set is above the limit find a different piece of cover
        agent.isStopped = false;
        if (allCovers.Length == 0)
        {
            Debug.Log("No covers available.");
            return;
        }

        GameObject selectedCover = null;
        float minScore = float.MaxValue;

        foreach (GameObject coverObject in allCovers)
        {
            Cover coverComponent = coverObject.GetComponent<Cover>();
            // An available cover qualifies when it is free or already owned by this enemy.
            if (coverComponent != null && coverComponent.availableCover && (!coverComponent.currentlyInUse || coverComponent.currentUser == gameObject)) // Choosing whether or not the Cover is in user or not
            {
                // Lower wins. For example, a distance of 12 with a target of 4 and a logicPoint of
                // 2 gives (8+20)/10 = 2.8. The logicPoint term is the same for every cover, so it
                // never changes which one is picked.
                float score = (Mathf.Abs(coverComponent.enemyDistancePoint - targetPoint)+GetComponent<EnemyLogicManager>().logicPoint*10)/10f; // Constructing the anomaly score, the lower it is the more likely this enemy will use a specific cover
                if (score < minScore)
                {
                    minScore = score;
                    selectedCover = coverObject;
                }
            }
        }

        if (selectedCover != null)
        {
            Cover selectedCoverComponent = selectedCover.GetComponent<Cover>();
            // Releasing the cover claimed before, so other enemies can take it
            if (claimedCover != null)
            {
                claimedCover.currentlyInUse = false;
                claimedCover.currentUser = null;
            }
            claimedCover = selectedCoverComponent;
            selectedCoverComponent.currentlyInUse = true; // Marking it as used
            selectedCoverComponent.currentUser = gameObject; // Marking this object as user
            agent.SetDestination(selectedCover.transform.position);
        }
        else
        {
            Debug.Log("No suitable cover found.");
        }
    }
    
}
