// A plain stand-in for the Unity engine, which can't run here: the navmesh is the ground plane
// y = 0, and agents walk straight to their destination on it.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public bool pathPending { get { return false; } }
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; private set; }
        Vector3 destination;

        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, destination) : 0f; } }

        public bool SetDestination(Vector3 target)
        {
            destination = new Vector3(target.x, 0f, target.z);
            hasPath = true;
            return true;
        }

        // One frame's walk: toward the destination at speed, facing where it goes; on arrival it
        // stands there without a path.
        internal void Move(float deltaTime)
        {
            velocity = Vector3.zero;
            if (!hasPath || isStopped) return;
            Vector3 way = destination - transform.position;
            if (way.magnitude <= speed * deltaTime)
            {
                transform.position = destination;
                hasPath = false;
                return;
            }
            velocity = way.normalized * speed;
            transform.position = transform.position + velocity * deltaTime;
            transform.rotation = Quaternion.LookRotation(way, Vector3.up);
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        // The nearest navmesh point to source, when it lies within maxDistance of the ground.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0f, sourcePosition.z) };
            return Math.Abs(sourcePosition.y) <= maxDistance;
        }
    }
}
