// Stand-in for Unity's 2D physics (UnityEngine): bodies keep the velocity that the code sets and
// do not move by themselves; the host sends the contacts and triggers. Raycast and OverlapBoxAll
// test the BoxCollider2Ds of active objects as axis-aligned boxes.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public bool isKinematic;
    }

    public class Collider2D : Component { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = Vector2.one;

        /// <summary>Position plus offset, size times scale.</summary>
        internal (Vector2 min, Vector2 max) bounds
        {
            get
            {
                var scale = transform.lossyScale;
                Vector2 centre = (Vector2)transform.position + offset, half = new Vector2(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y)) / 2;
                return (centre - half, centre + half);
            }
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    /// <summary>Made by the host: the other object and the contact points.</summary>
    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        public ContactPoint2D[] contacts;
        public bool enabled = true;

        public Collision2D(GameObject other, params Vector2[] points)
        {
            gameObject = other;
            contacts = points.Select(p => new ContactPoint2D { point = p }).ToArray();
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    public static class Physics2D
    {
        /// <summary>The nearest box on a layer of the mask (1 &lt;&lt; layer) that the ray meets
        /// within distance; a ray that starts inside a box hits it at its start.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            var nearest = float.MaxValue;
            var d = direction.magnitude > 0 ? direction / direction.magnitude : Vector2.zero;
            foreach (var box in Boxes().Where(b => (layerMask & 1 << b.gameObject.layer) != 0))
            {
                var (min, max) = box.bounds;
                float enter = 0, exit = distance;
                if (Slab(origin.x, d.x, min.x, max.x, ref enter, ref exit) && Slab(origin.y, d.y, min.y, max.y, ref enter, ref exit) && enter < nearest)
                {
                    nearest = enter;
                    hit = new RaycastHit2D { collider = box, point = origin + d * enter };
                }
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float min, float max, ref float enter, ref float exit)
        {
            if (direction == 0) return origin >= min && origin <= max;
            float a = (min - origin) / direction, b = (max - origin) / direction;
            enter = Math.Max(enter, Math.Min(a, b));
            exit = Math.Min(exit, Math.Max(a, b));
            return enter <= exit;
        }

        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle)
        {
            return Boxes().Where(b =>
            {
                var (min, max) = b.bounds;
                return point.x - size.x / 2 <= max.x && point.x + size.x / 2 >= min.x && point.y - size.y / 2 <= max.y && point.y + size.y / 2 >= min.y;
            }).ToArray<Collider2D>();
        }

        static BoxCollider2D[] Boxes() => Object.FindObjectsOfType<BoxCollider2D>();
    }
}
