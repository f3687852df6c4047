// Stands in for the game engine's physics (UnityEngine, 4.x era): 2D boxes and bodies with their
// trigger and collision messages, and ray casts against 2D and 3D boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    public class BoxCollider : Collider { }

    public class Collider2D : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float mass = 1f;
        public float gravityScale = 1f;
        internal Vector3 lastPosition;

        // A force over one fixed step of 0.02 s.
        public void AddForce(Vector2 force) { velocity = velocity + force * (0.02f / mass); }
    }

    public struct ContactPoint2D { public Vector2 point; }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics2D
    {
        const float Gravity = -9.81f;
        static HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();

        static List<Collider2D> Colliders(int layerMask)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (GameObject go in Runtime.Live())
            {
                Collider2D c = go.collider2D;
                if (c != null && c.enabled && ((1 << go.layer) & layerMask) != 0) found.Add(c);
            }
            return found;
        }

        /// <summary>
        /// The box takes the object's position but ignores its rotation and scale, where Unity
        /// scales a collider with its transform.
        /// </summary>
        static void Box(Collider2D c, out float[] min, out float[] max)
        {
            Vector3 p = c.transform.position;
            min = new[] { p.x + c.offset.x - c.size.x / 2f, p.y + c.offset.y - c.size.y / 2f };
            max = new[] { p.x + c.offset.x + c.size.x / 2f, p.y + c.offset.y + c.size.y / 2f };
        }

        // Bodies move, then boxes that begin to overlap are told: triggers when either is one, else a
        // collision when either has a body, which stops where it was (no bounce).
        internal static void Step(float dt)
        {
            foreach (GameObject go in Runtime.Live())
            {
                Rigidbody2D body = go.rigidbody2D;
                if (body == null || body.isKinematic) continue;
                body.velocity.y += Gravity * body.gravityScale * dt;
                body.lastPosition = go.transform.position;
                go.transform.position = go.transform.position + (Vector3)(body.velocity * dt);
            }
            List<Collider2D> colliders = Colliders(-1);
            colliders.Sort((a, b) => a.id.CompareTo(b.id));
            HashSet<Tuple<Collider2D, Collider2D>> now = new HashSet<Tuple<Collider2D, Collider2D>>();
            List<Tuple<Collider2D, Collider2D>> begun = new List<Tuple<Collider2D, Collider2D>>();
            float[][] min = new float[colliders.Count][], max = new float[colliders.Count][];
            for (int i = 0; i < colliders.Count; i++) Box(colliders[i], out min[i], out max[i]);
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if (min[i][0] >= max[j][0] || min[j][0] >= max[i][0] || min[i][1] >= max[j][1] || min[j][1] >= max[i][1]) continue;
                    Tuple<Collider2D, Collider2D> pair = Tuple.Create(colliders[i], colliders[j]);
                    now.Add(pair);
                    if (!touching.Contains(pair)) begun.Add(pair);
                }
            // Only enter messages are sent here; no pair is told while it stays or when it parts,
            // unlike Unity's OnTriggerStay2D, OnTriggerExit2D and their collision counterparts.
            touching = now;
            foreach (Tuple<Collider2D, Collider2D> pair in begun)
            {
                Collider2D a = pair.Item1, b = pair.Item2;
                if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                // Two triggers with no body on either are told here too, where Unity needs a
                // Rigidbody2D on one of them.
                if (a.isTrigger || b.isTrigger)
                {
                    Runtime.SendAll(a.gameObject, "OnTriggerEnter2D", b);
                    Runtime.SendAll(b.gameObject, "OnTriggerEnter2D", a);
                }
                else if (a.rigidbody2D != null || b.rigidbody2D != null)
                {
                    float[] aMin, aMax, bMin, bMax;
                    Box(a, out aMin, out aMax);
                    Box(b, out bMin, out bMax);
                    ContactPoint2D[] contact = { new ContactPoint2D { point = new Vector2((Math.Max(aMin[0], bMin[0]) + Math.Min(aMax[0], bMax[0])) / 2f, (Math.Max(aMin[1], bMin[1]) + Math.Min(aMax[1], bMax[1])) / 2f) } };
                    Runtime.SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, contacts = contact });
                    Runtime.SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, contacts = contact });
                    Stop(a.rigidbody2D);
                    Stop(b.rigidbody2D);
                    touching.Remove(pair);
                }
            }
        }

        static void Stop(Rigidbody2D body)
        {
            if (body == null || body.isKinematic) return;
            body.velocity = new Vector2(0f, 0f);
            body.transform.position = body.lastPosition;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, ~4); }

        // The nearest box the ray meets or starts in; collider null when there is none.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D hit = new RaycastHit2D { distance = float.MaxValue };
            foreach (Collider2D c in Colliders(layerMask))
            {
                float[] min, max;
                Box(c, out min, out max);
                float t = Physics.Enter(new[] { origin.x, origin.y }, new[] { direction.x, direction.y }, min, max);
                if (t < 0f || t > distance || t >= hit.distance) continue;
                hit = new RaycastHit2D { collider = c, point = origin + direction * t, distance = t };
            }
            return hit.collider == null ? new RaycastHit2D() : hit;
        }
    }

    public static class Physics
    {
        // How far along the ray it enters the box, 0 when it starts inside, -1 when it misses.
        internal static float Enter(float[] origin, float[] direction, float[] min, float[] max)
        {
            float near = 0f, far = float.MaxValue;
            for (int i = 0; i < origin.Length; i++)
            {
                if (direction[i] == 0f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) return -1f;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1f;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (GameObject go in Runtime.Live())
            {
                Collider c = go.collider;
                if (c == null || !c.enabled) continue;
                Vector3 p = go.transform.position + c.center;
                // A ray that starts inside a box hits it at distance 0 here, where Unity's
                // Physics.Raycast does not report a collider that contains the origin; there is
                // also no layer mask, so every enabled collider counts.
                float t = Enter(new[] { ray.origin.x, ray.origin.y, ray.origin.z }, new[] { ray.direction.x, ray.direction.y, ray.direction.z },
                    new[] { p.x - c.size.x / 2f, p.y - c.size.y / 2f, p.z - c.size.z / 2f }, new[] { p.x + c.size.x / 2f, p.y + c.size.y / 2f, p.z + c.size.z / 2f });
                if (t < 0f || t > distance || t >= hitInfo.distance) continue;
                hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * t, distance = t };
            }
            return hitInfo.collider != null;
        }
    }
}
