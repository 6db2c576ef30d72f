// Stand-in for the engine's 2D physics (UnityEngine): box colliders, a point raycast and a circle
// overlap. It is not the engine's physics.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    // A box of the given size around its object.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Contains(Vector2 point)
        {
            Vector3 c = transform.position;
            return Math.Abs(point.x - c.x) <= size.x / 2 && Math.Abs(point.y - c.y) <= size.y / 2;
        }

        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
        }

        internal float DistanceTo(Vector2 point)
        {
            Vector3 c = transform.position;
            float dx = Math.Max(Math.Abs(point.x - c.x) - size.x / 2, 0), dy = Math.Max(Math.Abs(point.y - c.y) - size.y / 2, 0);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        static BoxCollider2D[] Colliders()
        {
            return Host.Active().SelectMany(g => g.components.OfType<BoxCollider2D>()).Where(c => c.enabled).ToArray();
        }

        // With a zero direction: the collider whose box holds the point; where several do, the one made last.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D { collider = Colliders().LastOrDefault(c => c.Contains(origin)) };
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.DistanceTo(point) <= radius).ToArray();
        }
    }
}
