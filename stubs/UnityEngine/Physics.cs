// Stand-in for the Unity engine's physics (UnityEngine), plain: a collider is the box of its
// object's position and localScale; a body with gravity falls straight down and rests on the top
// of the nearest enabled collider under it that is not falling, and falls again when that goes.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
    }

    public class Collision
    {
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        internal bool resting;
        internal float speed;

        public bool IsSleeping() => resting;

        public void WakeUp() => resting = false;
    }

    public struct Ray
    {
        internal Vector3 origin;
        internal Vector3 direction;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        const float Gravity = 9.81f;
        const float Epsilon = 0.001f;

        static Collider[] Colliders() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();

        /// <summary>
        /// The nearest enabled collider that the ray enters within maxDistance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            foreach (var c in Colliders())
            {
                var t = c.transform;
                // near starts at 0, so a ray whose origin lies inside a box hits it at distance 0;
                // Unity's Raycast does not report colliders that contain the origin.
                float near = 0, far = maxDistance;
                for (int axis = 0; axis < 3; axis++)
                {
                    float half = Math.Abs(t.localScale[axis]) / 2;
                    float t1 = (t.position[axis] - half - ray.origin[axis]) / ray.direction[axis];
                    float t2 = (t.position[axis] + half - ray.origin[axis]) / ray.direction[axis];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }

                if (near <= far)
                {
                    hitInfo.transform = t;
                    maxDistance = near;
                }
            }

            return hitInfo.transform != null;
        }

        static bool Overlap(Transform a, Transform b, int axis) =>
            Math.Abs(a.position[axis] - b.position[axis]) < (Math.Abs(a.localScale[axis]) + Math.Abs(b.localScale[axis])) / 2;

        internal static void Simulate()
        {
            var colliders = Colliders();
            foreach (var body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.isKinematic || !body.useGravity)
                {
                    continue;
                }

                var t = body.transform;
                float half = t.localScale.y / 2, bottom = t.position.y - half, support = float.NegativeInfinity;
                foreach (var c in colliders)
                {
                    var o = c.transform;
                    float top = o.position.y + o.localScale.y / 2;
                    var falling = o.GetComponent<Rigidbody>() is Rigidbody other && other.speed < 0;
                    if (o != t && !falling && top <= bottom + Epsilon && top > support && Overlap(t, o, 0) && Overlap(t, o, 2))
                    {
                        support = top;
                    }
                }

                if (body.resting && support >= bottom - Epsilon)
                {
                    continue;
                }

                body.resting = false;
                body.speed -= Gravity * Time.deltaTime;
                if (bottom + body.speed * Time.deltaTime > support)
                {
                    t.position.y += body.speed * Time.deltaTime;
                    continue;
                }

                t.position.y = support + half;
                body.speed = 0;
                body.resting = true;
                // Only the landing body gets OnCollisionEnter, and with an empty Collision; in
                // Unity the object landed on is told as well and the Collision carries the
                // contacts.
                Host.Send(body.gameObject, "OnCollisionEnter", new Collision());
            }
        }
    }
}
