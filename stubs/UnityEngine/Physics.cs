// A plain stand-in for the Unity engine, which can't run here: box colliders, rays and impulses.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A box centred on its transform's position and sized by its localScale.
    public class Collider : Component
    {
        public bool isTrigger;
        public Bounds bounds { get { return new Bounds { center = transform.position, size = transform.localScale }; } }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Vector3 min { get { return center - size / 2f; } }
        public Vector3 max { get { return center + size / 2f; } }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Transform transform;
        public float distance;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction query)
        {
            hitInfo = default;
            hitInfo.distance = float.PositiveInfinity;
            foreach (Collider collider in Colliders(layerMask))
            {
                if (collider.isTrigger && query == QueryTriggerInteraction.Ignore) continue;
                Bounds box = collider.bounds;
                // A box that holds the ray's origin is not hit.
                if (Near(ray.origin, box) > 0f && Entry(ray, box, out float distance) && distance <= maxDistance && distance < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = collider, transform = collider.transform, distance = distance };
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            // Every layer is hit here, whereas Unity's overloads without a mask skip the Ignore
            // Raycast layer.
            return Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity, -1, QueryTriggerInteraction.UseGlobal);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out _, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).FindAll(c => Near(position, c.bounds) <= radius).ToArray();
        }

        // The colliders of active scene objects whose layer is in the mask.
        static List<Collider> Colliders(int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject obj in Engine.objects)
                if (obj.activeInHierarchy && !obj.destroyed && (layerMask & (1 << obj.layer)) != 0)
                    foreach (Component component in obj.components)
                        if (component is Collider collider) found.Add(collider);
            return found;
        }

        // Distance from a point to the nearest point of the box; 0 inside it.
        static float Near(Vector3 point, Bounds box)
        {
            Vector3 min = box.min, max = box.max;
            Vector3 d = new Vector3(Math.Max(Math.Max(min.x - point.x, point.x - max.x), 0f),
                Math.Max(Math.Max(min.y - point.y, point.y - max.y), 0f),
                Math.Max(Math.Max(min.z - point.z, point.z - max.z), 0f));
            return d.magnitude;
        }

        // Where the ray enters the box, by the slab method.
        static bool Entry(Ray ray, Bounds box, out float distance)
        {
            float near = 0f, far = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { box.min.x, box.min.y, box.min.z }, hi = { box.max.x, box.max.y, box.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) near = float.PositiveInfinity;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    /// <summary>
    /// Only Impulse exists here; Unity also has Force, Acceleration and VelocityChange.
    /// </summary>
    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Nothing moves the object by this velocity or applies gravity, unlike Unity, which does
        /// both for a non-kinematic body each physics step.
        /// </summary>
        public Vector3 velocity;
        public float mass = 1f;

        // An impulse changes the velocity by force / mass at once.
        public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force / mass; }
    }
}
