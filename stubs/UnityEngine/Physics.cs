// Stand-in for the Unity engine (not rebuilt): plain 2D physics along y. A Rigidbody2D falls with gravityScale
// (9.81 per s^2, down for a positive scale); collider boxes stop a moving body on contact and push resting bodies
// along when what they rest on moves; OnCollisionEnter2D goes to both at first contact. BoxCollider is the 3D
// collider that NGUI buttons carry (only its enabled flag matters here).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Rigidbody2D : Component
    {
        public float gravityScale = 1f;
        public bool isKinematic;
        public Vector2 velocity;
    }

    public partial class Collider2D : Behaviour
    {
        internal virtual Vector2 LocalSize { get { return Vector2.one; } }
        internal virtual Vector2 LocalCenter { get { return new Vector2(0f, 0f); } }
        /// <summary>World box: x min, x max, y min, y max.</summary>
        internal (float x0, float x1, float y0, float y1) Box
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 c = transform.TransformPoint(LocalCenter);
                float hx = Mathf.Abs(LocalSize.x * s.x) / 2f, hy = Mathf.Abs(LocalSize.y * s.y) / 2f;
                return (c.x - hx, c.x + hx, c.y - hy, c.y + hy);
            }
        }
    }
    public partial class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 LocalSize { get { return size; } }
    }
    public partial class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        internal override Vector2 LocalSize
        {
            get { return new Vector2(points.Max(p => p.x) - points.Min(p => p.x), points.Max(p => p.y) - points.Min(p => p.y)); }
        }
        internal override Vector2 LocalCenter
        {
            get { return new Vector2((points.Max(p => p.x) + points.Min(p => p.x)) / 2f, (points.Max(p => p.y) + points.Min(p => p.y)) / 2f); }
        }
    }
    public partial class BoxCollider : Behaviour { }

    /// <summary>What a contact hands to OnCollisionEnter2D; the game reads nothing of it.</summary>
    public partial class Collision2D { }

    public static partial class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        const float Skin = 0.001f;

        internal static void Simulate(float dt)
        {
            List<Collider2D> all = Engine.frameColliders.Where(c => !c.m_destroyed && c.enabled && c.gameObject.activeInHierarchy).ToList();
            Dictionary<Collider2D, (float x0, float x1, float y0, float y1)> boxes = all.ToDictionary(c => c, c => c.Box);
            List<(Collider2D c, Rigidbody2D rb)> moving = all.Select(c => (c, rb: c.GetComponent<Rigidbody2D>()))
                .Where(b => b.rb != null && !b.rb.isKinematic)
                .OrderBy(b => b.c.transform.position.y * (b.rb.gravityScale < 0f ? -1f : 1f)).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            // Bodies are moved in the order they fall onto each other (lowest first for a positive gravity scale,
            // highest first for a negative one); a body not moved yet this step yields to the one pushed into it
            // (it is pushed in its own turn), so a push goes along a whole stack.
            HashSet<Collider2D> pending = new HashSet<Collider2D>(moving.Select(b => b.c));
            foreach ((Collider2D c, Rigidbody2D rb) in moving)
            {
                pending.Remove(c);
                rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y + gravity.y * rb.gravityScale * dt);
                float dy = rb.velocity.y * dt;
                var a = boxes[c];
                float before = a.y0, beforeTop = a.y1, moved = dy;
                a = (a.x0, a.x1, a.y0 + dy, a.y1 + dy);
                foreach (Collider2D o in all)
                {
                    if (o == c || pending.Contains(o)) continue;
                    var b = boxes[o];
                    if (a.x1 <= b.x0 + Skin || a.x0 >= b.x1 - Skin) continue;
                    if (a.y1 < b.y0 - Skin || a.y0 > b.y1 + Skin) continue;
                    if (o.transform.IsChildOf(c.transform) || c.transform.IsChildOf(o.transform)) continue;
                    float mid = (a.y0 + a.y1) / 2f, omid = (b.y0 + b.y1) / 2f;
                    bool above = before >= b.y1 - Skin * 10f ? true : beforeTop <= b.y0 + Skin * 10f ? false : mid >= omid;
                    float push = above ? b.y1 - a.y0 : b.y0 - a.y1;
                    a = (a.x0, a.x1, a.y0 + push, a.y1 + push);
                    moved += push;
                    if ((above && rb.velocity.y < 0f) || (!above && rb.velocity.y > 0f)) rb.velocity = new Vector2(rb.velocity.x, 0f);
                    (Collider2D, Collider2D) key = c.GetHashCode() < o.GetHashCode() ? (c, o) : (o, c);
                    now.Add(key);
                }
                boxes[c] = a;
                c.transform.position += new Vector3(0f, moved, 0f);
            }
            foreach ((Collider2D a, Collider2D b) in now)
                if (!contacts.Contains((a, b)))
                {
                    Collide(a);
                    Collide(b);
                }
            contacts = now;
        }
        static void Collide(Collider2D self)
        {
            if (self.m_destroyed || !self.gameObject.activeInHierarchy) return;
            Collision2D col = new Collision2D();
            foreach (Component comp in self.gameObject.components.ToList())
                if (comp is MonoBehaviour mb && mb.enabled)
                {
                    System.Reflection.MethodInfo m = comp.GetType().GetMethod("OnCollisionEnter2D",
                        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                    if (m != null) Engine.Guard(() => m.Invoke(comp, new object[] { col }));
                }
        }
    }

    public partial class Transform
    {
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.m_parent) if (t == p) return true; return false; }
    }
}
