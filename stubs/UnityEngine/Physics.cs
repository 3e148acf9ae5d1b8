// Stand-in for Unity, written for this project: plain physics. Colliders are boxes aligned with the
// world axes; no gravity or motion is simulated, only overlaps, rays and velocities.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// This holds only two of Unity's four modes. Acceleration and VelocityChange are absent.
    /// </summary>
    public enum ForceMode { Force, Impulse }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform => collider?.transform;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform;
        public Collider collider;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
    }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;
        public Vector3 center;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        /// <summary>Half the collider's size along its local axes.</summary>
        internal abstract Vector3 LocalExtents();

        /// <summary>The world box around the collider: its minimum and maximum corners.</summary>
        internal (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 e = LocalExtents();
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                Vector3 p = transform.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
            return (min, max);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalExtents() => size / 2;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 LocalExtents() => new Vector3(radius, radius, radius);
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;

        internal override Vector3 LocalExtents() => new Vector3(radius, Math.Max(height / 2, radius), radius);
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        public Vector3 angularVelocity;

        /// <summary>Changes the velocity of a body that is not kinematic.</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            // A mass of 1: an impulse adds itself, a force its share of one frame.
            velocity += mode == ForceMode.Impulse ? force : force * Time.deltaTime;
        }

        /// <summary>A push away from the point, weaker with distance, none beyond the radius.</summary>
        public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
        {
            Vector3 away = transform.position - (position - Vector3.up * upwardsModifier);
            float distance = Vector3.Distance(transform.position, position);
            if (radius > 0 && distance > radius) return;
            AddForce(away.normalized * force * (radius > 0 ? 1 - distance / radius : 1), mode);
        }
    }

    /// <summary>
    /// The joint has no settings or effect here. Unity's joint constrains how its body moves.
    /// </summary>
    public class ConfigurableJoint : Component { }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (GameObject o in Engine.objects)
            {
                if (o.destroyed || !o.activeInHierarchy) continue;
                foreach (Collider c in o.GetComponents<Collider>())
                {
                    if (c.enabled) list.Add(c);
                }
            }
            return list;
        }

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;

        /// <summary>
        /// Sends OnTriggerEnter, OnTriggerExit and OnCollisionEnter to both objects of each pair of
        /// colliders that began or ended an overlap since the last frame.
        /// </summary>
        internal static void Step()
        {
            List<Collider> all = Colliders();
            all.Sort((a, b) => a.id.CompareTo(b.id));
            var bounds = all.ConvertAll(c => c.Bounds());
            var bodies = all.ConvertAll(c => c.attachedRigidbody);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Any two overlapping colliders on different objects count here, with or
                    // without a rigidbody. Unity sends trigger and collision messages only when at
                    // least one collider of the pair has a rigidbody.
                    if (a.gameObject == b.gameObject || (bodies[i] != null && bodies[i] == bodies[j])) continue;
                    if (Overlap(bounds[i], bounds[j])) now.Add((a, b));
                }
            }
            var began = new List<(Collider, Collider)>();
            foreach (var pair in now)
            {
                if (!contacts.Contains(pair)) began.Add(pair);
            }
            var ended = new List<(Collider, Collider)>();
            foreach (var pair in contacts)
            {
                if (!now.Contains(pair) && all.Contains(pair.Item1) && all.Contains(pair.Item2)) ended.Add(pair);
            }
            contacts = now;
            foreach (var (a, b) in began) Enter(a, b);
            // Solid pairs that part get no OnCollisionExit, and ongoing overlaps get no Stay
            // messages. Unity sends OnCollisionExit, OnCollisionStay and OnTriggerStay.
            foreach (var (a, b) in ended)
            {
                if (!a.isTrigger && !b.isTrigger) continue;
                Send(a, "OnTriggerExit", b);
                Send(b, "OnTriggerExit", a);
            }
        }

        static void Enter(Collider a, Collider b)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Send(a, "OnTriggerEnter", b);
                Send(b, "OnTriggerEnter", a);
                return;
            }
            var (aMin, aMax) = a.Bounds();
            var (bMin, bMax) = b.Bounds();
            Vector3 low = new Vector3(Math.Max(aMin.x, bMin.x), Math.Max(aMin.y, bMin.y), Math.Max(aMin.z, bMin.z));
            Vector3 high = new Vector3(Math.Min(aMax.x, bMax.x), Math.Min(aMax.y, bMax.y), Math.Min(aMax.z, bMax.z));
            var contact = new[] { new ContactPoint { point = (low + high) / 2 } };
            Vector3 velocity = Velocity(a) - Velocity(b);
            Send(a, "OnCollisionEnter", new Collision { gameObject = b.gameObject, transform = b.transform, collider = b, relativeVelocity = velocity, contacts = contact });
            Send(b, "OnCollisionEnter", new Collision { gameObject = a.gameObject, transform = a.transform, collider = a, relativeVelocity = -velocity, contacts = contact });
        }

        static Vector3 Velocity(Collider c) => c.attachedRigidbody == null ? Vector3.zero : c.attachedRigidbody.velocity;

        static void Send(Collider to, string message, object value)
        {
            if (!to.gameObject.destroyed) to.gameObject.SendMessage(message, value);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) =>
            Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);

        /// <summary>The nearest collider on the layers of the mask that the ray enters within the distance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var (min, max) = c.Bounds();
                float near = 0, far = float.PositiveInfinity;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                bool missed = false;
                for (int axis = 0; axis < 3 && !missed; axis++)
                {
                    if (Math.Abs(d[axis]) < 1e-9f)
                    {
                        missed = o[axis] < lo[axis] || o[axis] > hi[axis];
                        continue;
                    }
                    float t1 = (lo[axis] - o[axis]) / d[axis], t2 = (hi[axis] - o[axis]) / d[axis];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    missed = near > far;
                }
                if (missed || near <= 0 || near > maxDistance || near >= hitInfo.distance) continue;
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, distance = near, collider = c };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().FindAll(c =>
            {
                var (min, max) = c.Bounds();
                Vector3 closest = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
                return Vector3.Distance(closest, position) <= radius;
            }).ToArray();
        }
    }
}
