// Stand-in for Unity's 2D physics, boxes only: each step adds gravity to the bodies, moves them
// axis by axis until they meet another object's solid collider, and sends the trigger and
// collision messages. BoxCast and CircleCast sweep a box against the colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public abstract Bounds bounds { get; }
        public Vector2 ClosestPoint(Vector2 position)
        {
            Bounds b = bounds;
            return new Vector2(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        public Vector2 offset { get; set; }
        /// <summary>
        /// Bounds follow position and offset only, ignoring the transform's rotation and scale that
        /// Unity applies.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position + (Vector3)offset, size);
    }

    // Only a camera confiner's shape; it takes no part in the physics.
    public class CompositeCollider2D : Collider2D
    {
        public override Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    // The 3D collider, only named by a message the scripts leave empty.
    public class Collider : Component { }

    public class Rigidbody2D : Component
    {
        [NonSerialized] internal Vector2 force;
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public void AddForce(Vector2 force) => this.force += force;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        const float Contact = 0.01f;
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);
        internal static readonly Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        static List<Collider2D> Colliders() =>
            Engine.Live<Collider2D>().Where(c => c.enabled && !(c is CompositeCollider2D)).ToList();

        static bool Under(Transform t, Transform root)
        {
            for (; t != null; t = t.parent) if (t == root) return true;
            return false;
        }

        static bool Overlap(Bounds a, Bounds b, int axis, float pad) =>
            a.min[axis] < b.max[axis] + pad && b.min[axis] < a.max[axis] + pad;

        internal static void Step(float dt)
        {
            var colliders = Colliders();
            foreach (var body in Engine.Live<Rigidbody2D>())
            {
                // Force is added as velocity per second with no mass, which matches Unity only for
                // its default mass of 1, since the stub has no mass to divide by.
                body.velocity += gravity * (body.gravityScale * dt) + body.force * dt;
                body.force = Vector2.zero;
                var own = colliders.Where(c => !c.isTrigger && Under(c.transform, body.transform)).ToList();
                var solids = colliders.Where(c => !c.isTrigger && !Under(c.transform, body.transform)).ToList();
                for (int axis = 0; axis < 2; axis++)
                {
                    Vector2 v = body.velocity;
                    float move = v[axis] * dt, allowed = move;
                    foreach (var a in own)
                        foreach (var b in solids)
                            allowed = Clip(a.bounds, b.bounds, axis, allowed);
                    if (allowed != move) { v[axis] = 0; body.velocity = v; }
                    Vector2 step = Vector2.zero;
                    step[axis] = allowed;
                    body.transform.position += (Vector3)step;
                }
            }
            SendContacts(colliders);
        }

        // How far a box may move along one axis before it meets another box.
        static float Clip(Bounds a, Bounds b, int axis, float move)
        {
            if (!Overlap(a, b, 1 - axis, 0)) return move;
            if (move > 0 && a.max[axis] <= b.min[axis] + Contact) return Math.Min(move, Math.Max(0, b.min[axis] - a.max[axis]));
            if (move < 0 && a.min[axis] >= b.max[axis] - Contact) return Math.Max(move, Math.Min(0, b.max[axis] - a.min[axis]));
            return move;
        }

        /// <summary>
        /// Contacts are sought between every pair of enabled colliders, even when neither object
        /// has a Rigidbody2D, whereas Unity only reports contacts that involve a body.
        /// </summary>
        static void SendContacts(List<Collider2D> colliders)
        {
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            foreach (var a in colliders)
                foreach (var b in colliders)
                {
                    if (a.id >= b.id || a.go == b.go) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    float pad = trigger ? 0 : Contact;
                    if (Overlap(a.bounds, b.bounds, 0, pad) && Overlap(a.bounds, b.bounds, 1, pad)) now[(a, b)] = trigger;
                }
            foreach (var pair in now)
                Message(pair.Key, pair.Value, contacts.ContainsKey(pair.Key) ? "Stay2D" : "Enter2D");
            foreach (var pair in contacts.Where(p => !now.ContainsKey(p.Key)).ToList())
                Message(pair.Key, pair.Value, "Exit2D");
            contacts.Clear();
            foreach (var pair in now) contacts[pair.Key] = pair.Value;
        }

        static void Message((Collider2D a, Collider2D b) pair, bool trigger, string phase)
        {
            if (trigger)
            {
                Engine.Send(pair.a.go, "OnTrigger" + phase, pair.b);
                Engine.Send(pair.b.go, "OnTrigger" + phase, pair.a);
            }
            else
            {
                Engine.Send(pair.a.go, "OnCollision" + phase, new Collision2D { collider = pair.b });
                Engine.Send(pair.b.go, "OnCollision" + phase, new Collision2D { collider = pair.a });
            }
        }

        /// <summary>
        /// The angle argument is ignored and the box stays axis-aligned, whereas Unity rotates it
        /// by angle.
        /// </summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D { distance = float.PositiveInfinity };
            var box = new Bounds(origin, size);
            Vector2 dir = direction.normalized;
            foreach (var c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Bounds b = c.bounds;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                bool miss = false;
                for (int axis = 0; axis < 2 && !miss; axis++)
                {
                    if (Math.Abs(dir[axis]) < 1e-6f) { miss = !Overlap(box, b, axis, 0); continue; }
                    float t1 = (b.min[axis] - box.max[axis]) / dir[axis], t2 = (b.max[axis] - box.min[axis]) / dir[axis];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (miss || exit < enter || exit <= 0 || enter > distance) continue;
                float at = Math.Max(enter, 0);
                if (at < hit.distance) hit = new RaycastHit2D { collider = c, distance = at };
            }
            return hit.collider ? hit : default;
        }

        /// <summary>
        /// Sweeps a square with sides of 2 × radius, so near its corners it can hit colliders that
        /// Unity's circle would miss.
        /// </summary>
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) =>
            BoxCast(origin, new Vector2(radius * 2, radius * 2), 0, direction, distance, layerMask);
    }
}
