// Stand-in for Unity's physics and camera, kept plain: rigidbodies move by their velocity, boxes
// (axis-aligned) that start to overlap send OnCollisionEnter/OnTriggerEnter, rays test boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Acceleration is defined; Unity's ForceMode also has Force, Impulse and VelocityChange.
    /// </summary>
    public enum ForceMode
    {
        Acceleration
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }

        /// <summary>
        /// The mode argument is ignored and velocity changes at once; Unity applies added forces
        /// during the next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic) velocity += force * Time.fixedDeltaTime;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
        public bool enabled { get; set; } = true;

        internal virtual bool Bounds(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
            return false;
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!Bounds(out Vector3 min, out Vector3 max)) return false;
            float near = 0f, far = maxDistance;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return false;
            }
            // A ray that starts inside the box hits it at distance 0, while Unity's raycasts do
            // not detect colliders that contain the ray's origin.
            hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, distance = near };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>
        /// The box stays axis-aligned, and its size is neither rotated nor scaled by the transform,
        /// unlike Unity's BoxCollider.
        /// </summary>
        internal override bool Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 half = size * 0.5f;
            min = c - half;
            max = c + half;
            return true;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    public class Collision
    {
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.ActiveObjects())
                foreach (Collider c in go.GetComponents<Collider>())
                    if (c.enabled) list.Add(c);
            return list;
        }

        internal static void Step(float dt)
        {
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (GameObject go in Engine.ActiveObjects()) bodies.AddRange(go.GetComponents<Rigidbody>());
            // Bodies move only by their velocity, with no gravity and no collision response, so
            // they pass through each other; Unity applies gravity by default and separates
            // colliding bodies.
            foreach (Rigidbody rb in bodies)
                if (!rb.isKinematic) rb.transform.position += rb.velocity * dt;

            List<Collider> all = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider, Rigidbody)> entered = new List<(Collider, Collider, Rigidbody)>();
            foreach (Rigidbody rb in bodies)
            {
                foreach (Collider mine in rb.gameObject.GetComponents<Collider>())
                {
                    if (!mine.enabled || !mine.Bounds(out Vector3 a0, out Vector3 a1)) continue;
                    foreach (Collider other in all)
                    {
                        if (other.gameObject == rb.gameObject || !other.Bounds(out Vector3 b0, out Vector3 b1)) continue;
                        bool overlap = a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
                        if (!overlap) continue;
                        now.Add((mine, other));
                        if (!touching.Contains((mine, other))) entered.Add((mine, other, rb));
                    }
                }
            }
            touching = now;
            foreach ((Collider mine, Collider other, Rigidbody rb) in entered)
            {
                if (mine.destroyed || other.destroyed) continue;
                if (mine.isTrigger || other.isTrigger)
                {
                    Send(other.gameObject, "OnTriggerEnter", mine);
                    Send(mine.gameObject, "OnTriggerEnter", other);
                }
                else if (!rb.isKinematic)
                {
                    other.Bounds(out Vector3 b0, out Vector3 b1);
                    Vector3 p = rb.transform.position;
                    Vector3 point = new Vector3(Mathf.Clamp(p.x, b0.x, b1.x), Mathf.Clamp(p.y, b0.y, b1.y), Mathf.Clamp(p.z, b0.z, b1.z));
                    ContactPoint[] contacts = { new ContactPoint { point = point } };
                    Send(other.gameObject, "OnCollisionEnter", new Collision { contacts = contacts });
                    Send(mine.gameObject, "OnCollisionEnter", new Collision { contacts = contacts });
                }
            }
        }

        static void Send(GameObject go, string method, object arg)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && b.enabled && !b.destroyed) Engine.Call(b, method, arg);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Raycast(ray, out RaycastHit hit, maxDistance) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.ActiveObjects())
                {
                    Camera cam = go.tag == "MainCamera" ? go.GetComponent<Camera>() : null;
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = Screen.width / (float)Screen.height;
            Vector3 local = new Vector3((pos.x / Screen.width * 2f - 1f) * tan * aspect, (pos.y / Screen.height * 2f - 1f) * tan, 1f);
            // The ray starts at the camera position, not on the near clip plane as in Unity.
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
