// Stand-in for the Unity engine: plain physics. Rigidbodies integrate velocity and gravity once a frame;
// a body's solid box entering a static solid box (no rigidbody) is pushed back out (to the side it came
// from, else along the axis of least x/y penetration) and stops on that axis; overlapping pairs with a
// rigidbody get OnCollisionEnter or OnTriggerEnter/Stay. Boxes are axis-aligned world boxes.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Impulse is defined here; Unity's ForceMode also has Force, Acceleration and
    /// VelocityChange.
    /// </summary>
    public enum ForceMode { Impulse = 1 }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotation = 112
    }

    [System.Serializable]
    public struct LayerMask
    {
        int mask;
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
    }

    public struct ContactPoint
    {
        public Collider otherCollider { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        /// <summary>
        /// Step reads neither constraints nor angularVelocity, so nothing is frozen and bodies
        /// never rotate from torque or spin, unlike Unity, which applies both.
        /// </summary>
        public RigidbodyConstraints constraints { get; set; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void AddTorque(Vector3 torque, ForceMode mode) { if (!isKinematic) angularVelocity += torque; } // an Impulse on a body of mass 1
        internal override void Added() => Physics.bodies.Add(this);
        internal override void Removed() => Physics.bodies.Remove(this);
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public Rigidbody attachedRigidbody => go.GetComponentInParent<Rigidbody>();
        internal override void Added() => Physics.colliders.Add(this);
        internal override void Removed() => Physics.colliders.Remove(this);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size);
                return new Bounds(transform.TransformPoint(center), new Vector3(System.Math.Abs(s.x), System.Math.Abs(s.y), System.Math.Abs(s.z)));
            }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        static readonly bool[,] ignored = new bool[32, 32];
        static List<(Collider a, Collider b)> touching = new List<(Collider, Collider)>();
        const float Eps = 1e-4f;

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { ignored[layer1, layer2] = ignore; ignored[layer2, layer1] = ignore; }

        internal static void Clear()
        {
            System.Array.Clear(ignored, 0, ignored.Length);
            touching.Clear(); bodies.Clear(); colliders.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }

        static bool Live(Collider c) => c.enabled && !c.destroyed && c.go.Live;
        static bool Ignored(Collider a, Collider b) => ignored[a.go.layer & 31, b.go.layer & 31];

        internal static void Step(float dt)
        {
            if (dt <= 0f) return;
            var live = new List<(Collider c, Rigidbody rb)>();
            foreach (Collider c in colliders) if (Live(c)) live.Add((c, c.attachedRigidbody));
            var statics = new List<(Collider c, Bounds b)>();
            foreach (var x in live) if (x.rb == null && !x.c.isTrigger) statics.Add((x.c, x.c.bounds));
            foreach (Rigidbody rb in bodies.ToArray())
            {
                if (rb.isKinematic || rb.destroyed || !rb.go.Live) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                Vector3 d = rb.velocity * dt;
                rb.transform.position += d;
                foreach (var x in live)
                    if (x.rb == rb && !x.c.isTrigger)
                        foreach (var s in statics) if (!Ignored(x.c, s.c)) Resolve(rb, x.c, s.b, d);
            }
            Contacts(live);
        }

        static void Resolve(Rigidbody rb, Collider c, Bounds b, Vector3 moved)
        {
            Bounds a = c.bounds;
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            float px = System.Math.Min(amax.x - bmin.x, bmax.x - amin.x), py = System.Math.Min(amax.y - bmin.y, bmax.y - amin.y);
            float pz = System.Math.Min(amax.z - bmin.z, bmax.z - amin.z);
            if (px <= Eps || py <= Eps || pz <= 0f) return;
            Vector3 pmin = amin - moved, pmax = amax - moved;
            bool yAxis;
            if (pmin.y >= bmax.y - Eps || pmax.y <= bmin.y + Eps) yAxis = true;
            else if (pmax.x <= bmin.x + Eps || pmin.x >= bmax.x - Eps) yAxis = false;
            else yAxis = py <= px;
            Vector3 v = rb.velocity, p = rb.transform.position;
            if (yAxis)
            {
                float push = a.center.y >= b.center.y ? bmax.y - amin.y : bmin.y - amax.y;
                p.y += push;
                if (v.y * push < 0f) v.y = 0f;
            }
            else
            {
                float push = a.center.x >= b.center.x ? bmax.x - amin.x : bmin.x - amax.x;
                p.x += push;
                if (v.x * push < 0f) v.x = 0f;
            }
            rb.transform.position = p;
            rb.velocity = v;
        }

        static void Contacts(List<(Collider c, Rigidbody rb)> cols)
        {
            var live = cols.ConvertAll(x => (x.c, b: x.c.bounds, x.rb));
            var now = new List<(Collider a, Collider b)>();
            for (int i = 0; i < live.Count; i++)
            {
                var x = live[i];
                if (x.rb == null) continue;
                Bounds bx = x.b;
                bx.size += new Vector3(Eps, Eps, Eps);
                for (int j = 0; j < live.Count; j++)
                {
                    var y = live[j];
                    if ((y.rb != null && j <= i) || x.rb == y.rb || Ignored(x.c, y.c) || !bx.Intersects(y.b)) continue;
                    now.Add(x.c.GetInstanceID() < y.c.GetInstanceID() ? (x.c, y.c) : (y.c, x.c));
                }
            }
            var before = new HashSet<(Collider, Collider)>(touching);
            foreach (var p in now)
            {
                bool trigger = p.a.isTrigger || p.b.isTrigger;
                // No OnCollisionStay, OnCollisionExit or OnTriggerExit is ever sent: a pair that
                // stops overlapping just drops out of touching, unlike Unity, which sends the exit
                // messages.
                if (!before.Contains(p)) { if (trigger) Trigger(p, "OnTriggerEnter"); else Collide(p.a, p.b); }
                else if (trigger) Trigger(p, "OnTriggerStay");
            }
            touching = now;
        }

        static void Trigger((Collider a, Collider b) p, string message)
        {
            Send(p.a, message, p.b);
            Send(p.b, message, p.a);
        }

        static void Collide(Collider a, Collider b)
        {
            Send(a, "OnCollisionEnter", new Collision { collider = b, contacts = new[] { new ContactPoint { otherCollider = b } } });
            Send(b, "OnCollisionEnter", new Collision { collider = a, contacts = new[] { new ContactPoint { otherCollider = a } } });
        }

        // The message goes to the collider's GameObject and, if different, its rigidbody's.
        static void Send(Collider c, string message, object arg)
        {
            if (!Live(c)) return;
            Engine.SendMessage(c.gameObject, message, arg);
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) Engine.SendMessage(rb.gameObject, message, arg);
        }

        // ---- queries (solid box colliders for rays and lines; OverlapBox includes triggers)
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in colliders)
            {
                if (c.isTrigger || !Live(c) || (layerMask & (1 << c.go.layer)) == 0) continue;
                Bounds b = c.bounds;
                // With tmin starting at 0, a ray whose origin lies inside a box hits it at the
                // origin, unlike Unity, where raycasts do not detect colliders that contain their
                // origin.
                float tmin = 0f, tmax = best;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z, v = i == 0 ? d.x : i == 1 ? d.y : d.z;
                    float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z, hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
                    if (System.Math.Abs(v) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tmin) tmin = t1;
                    if (t2 < tmax) tmax = t2;
                    miss = tmin > tmax;
                }
                if (miss) continue;
                best = tmin;
                found = true;
                hitInfo = new RaycastHit { point = origin + d * tmin, collider = c };
            }
            return found;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask) => Linecast(start, end, out _, layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) =>
            Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
        {
            // The orientation argument is ignored and the box stays axis-aligned, unlike Unity,
            // which rotates the query box.
            var box = new Bounds(center, halfExtents * 2f);
            return colliders.FindAll(c => Live(c) && (layerMask & (1 << c.go.layer)) != 0 && c.bounds.Intersects(box)).ToArray();
        }
    }
}
