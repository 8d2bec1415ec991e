// Stand-in for Unity's Collider2D: a world-space rectangle (x, y) from the object's transform; no simulation.
namespace UnityEngine
{
    public class Collider2D : Component
    {
        public virtual Bounds bounds => Collider.WorldBox(transform, Vector3.zero, Vector3.one);
        internal bool Live => this && gameObject.activeInHierarchy;
        public bool OverlapPoint(Vector2 p) { Bounds b = bounds; return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y; }
    }
}
