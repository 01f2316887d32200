// Stand-in for the Unity engine (not Unity's code): axis-aligned box physics only.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Step gives each Rigidbody on an enabled collider, CharacterControllers aside, gravity, and
    /// zeroes its velocity instead of moving it when its box swept to the new position newly
    /// overlaps another solid box, sending collisionEnter to both objects once per new contact; it
    /// then sends triggerStay for each trigger box a moving body overlaps. Boxes ignore rotation
    /// and scale, unlike Unity colliders.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Solid => enabled && !destroyed && !isTrigger && gameObject.activeInHierarchy;
        internal Vector3 Min(Vector3 at) => at + center - size / 2;
        internal Vector3 Max(Vector3 at) => at + center + size / 2;
    }

    public class BoxCollider : Collider { }

    public class CharacterController : Collider
    {
        /// <summary>
        /// Only shifts the position, with no collision, unlike Unity, whose CharacterController is
        /// stopped by colliders.
        /// </summary>
        public void Move(Vector3 motion) => transform.position = transform.position + motion;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool freezeRotation;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<(Rigidbody, Collider)> contacts = new HashSet<(Rigidbody, Collider)>();

        static IEnumerable<Collider> Colliders()
        {
            foreach (GameObject o in Engine.objects.ToArray())
                if (o.activeInHierarchy)
                    foreach (Component c in o.components)
                        if (c is Collider col && col.enabled) yield return col;
        }

        static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax) =>
            aMin.x < bMax.x && aMax.x > bMin.x && aMin.y < bMax.y && aMax.y > bMin.y && aMin.z < bMax.z && aMax.z > bMin.z;

        // Distance along the ray to the box, or -1; a ray that starts inside the box meets it at 0.
        static float Ray(Vector3 from, Vector3 dir, Collider c)
        {
            Vector3 min = c.Min(c.transform.position), max = c.Max(c.transform.position);
            float near = 0, far = float.MaxValue;
            float[] o = { from.x, from.y, from.z }, d = { dir.x, dir.y, dir.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return -1;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
                if (near > far) return -1;
            }
            return near;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask)
        {
            foreach (Collider c in Colliders())
            {
                if (!c.Solid || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = Ray(start, end - start, c);
                if (t >= 0 && t <= 1) return true;
            }
            return false;
        }

        // The first solid box on the forward ray of the main camera, layer 2 (Ignore Raycast) skipped.
        internal static Collider UnderMouse()
        {
            Camera camera = Camera.main;
            if (camera == null) return null;
            Collider best = null;
            float bestT = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                if (!c.Solid || c.gameObject.layer == 2) continue;
                float t = Ray(camera.transform.position, camera.transform.forward, c);
                if (t >= 0 && t < bestT) { best = c; bestT = t; }
            }
            return best;
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider> all = new List<Collider>(Colliders());
            HashSet<(Rigidbody, Collider)> now = new HashSet<(Rigidbody, Collider)>();
            foreach (Collider body in all)
            {
                Rigidbody rb = body.GetComponent<Rigidbody>();
                if (rb == null || body is CharacterController) continue;
                rb.velocity = rb.velocity + gravity * dt;
                Vector3 from = rb.transform.position, to = from + rb.velocity * dt;
                Collider hit = null;
                if (body.Solid)
                {
                    Vector3 min0 = body.Min(from), max0 = body.Max(from);
                    Vector3 min = Vector3.Min(min0, body.Min(to)), max = Vector3.Max(max0, body.Max(to));
                    foreach (Collider other in all)
                    {
                        if (other.gameObject == body.gameObject || !other.Solid) continue;
                        Vector3 oMin = other.Min(other.transform.position), oMax = other.Max(other.transform.position);
                        if (Overlap(min, max, oMin, oMax) && !Overlap(min0, max0, oMin, oMax)) { hit = other; break; }
                    }
                }
                if (hit == null)
                {
                    rb.transform.position = to;
                    continue;
                }
                rb.velocity = Vector3.zero;
                now.Add((rb, hit));
                if (contacts.Contains((rb, hit))) continue;
                Engine.Send(body.gameObject, m => m.collisionEnter?.Invoke(new Collision { gameObject = hit.gameObject }));
                Engine.Send(hit.gameObject, m => m.collisionEnter?.Invoke(new Collision { gameObject = body.gameObject }));
            }
            contacts = now;
            foreach (Collider body in all)
            {
                if (!(body is CharacterController) && body.GetComponent<Rigidbody>() == null) continue;
                foreach (Collider trigger in all)
                {
                    if (!trigger.isTrigger || trigger.gameObject == body.gameObject) continue;
                    if (Overlap(body.Min(body.transform.position), body.Max(body.transform.position), trigger.Min(trigger.transform.position), trigger.Max(trigger.transform.position)))
                        Engine.Send(body.gameObject, m => m.triggerStay?.Invoke(trigger));
                }
            }
        }
    }
}
