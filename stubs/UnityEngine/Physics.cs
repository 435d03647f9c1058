// Stand-in for the game engine (UnityEngine), not the engine itself: every box collider is a
// 1x1x1 box centred on its object; rays hit the nearest enabled one of an active object.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { collider = Cast(origin, direction, maxDistance, layerMask) };
            return hitInfo.collider != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, maxDistance, layerMask) != null;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            // Unity's overload without a mask uses the default raycast layers, which leave out the
            // Ignore Raycast layer. Passing -1 here includes every layer.
            return Raycast(origin, direction, out hitInfo, maxDistance, -1);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        static Collider Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            direction = direction * (1 / Vector3.Distance(direction, new Vector3()));
            Collider nearest = null;
            float nearestDistance = maxDistance;
            foreach (Collider collider in Engine.Colliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 p = collider.transform.position;
                // Because near starts at 0, a box that contains the origin is hit at distance 0.
                // Unity's raycast does not detect colliders that the origin is inside.
                float near = 0, far = nearestDistance;
                if (Slab(origin.x, direction.x, p.x, ref near, ref far) && Slab(origin.y, direction.y, p.y, ref near, ref far)
                    && Slab(origin.z, direction.z, p.z, ref near, ref far))
                {
                    if (nearest == null || near < nearestDistance)
                    {
                        nearest = collider;
                        nearestDistance = near;
                    }
                }
            }
            return nearest;
        }

        // Narrows [near, far] to where the ray lies within the box's extent on one axis.
        static bool Slab(float origin, float direction, float centre, ref float near, ref float far)
        {
            float low = centre - 0.5f, high = centre + 0.5f;
            if (Math.Abs(direction) < 1e-9f)
            {
                return origin >= low && origin <= high;
            }
            float t1 = (low - origin) / direction, t2 = (high - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
