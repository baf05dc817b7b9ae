using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cover : MonoBehaviour
{
    public float enemyDistancePoint = 10000f;
    public bool availableCover = false; // Indicates if this cover is available
    public bool currentlyInUse = false; // Indicates if this cover is currently in use
    private Camera Cam;
    public LayerMask collisionLayer;
    public GameObject currentUser;

    private void Start()
    {
        // The first check runs after one second; until then availableCover stays false.
        StartCoroutine(AvailableCoverRoutine());
        Cam = Camera.main;
        availableCover = false;
    }

    private IEnumerator AvailableCoverRoutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            CoverAvailabilityChecker();

        }
    }

    void CoverAvailabilityChecker()
    {
        // Cam is assigned after the coroutine starts, which still works because the coroutine
        // waits before its first use.
        Vector3 camToObjectDirection = (transform.position - Cam.transform.position).normalized;

        Ray camRay = new Ray(Cam.transform.position, camToObjectDirection);

        // Perform the raycast
        RaycastHit hitInfo;
        // The cover counts as unavailable only when the first collider on collisionLayer that the
        // camera ray hits is this object, meaning the camera sees it; a miss or any other hit
        // marks it available.
        if (Physics.Raycast(camRay, out hitInfo, 100f, collisionLayer, QueryTriggerInteraction.Ignore))
        {
            // Check if the hit collider belongs to our object
            if (hitInfo.collider.gameObject == gameObject)
            {
                availableCover = false;
            }
            else
            {
                // Handle the case where the raycast hits something else
                availableCover = true;
            }
        }
        else
        {
            availableCover = true;
        }
    }
}
