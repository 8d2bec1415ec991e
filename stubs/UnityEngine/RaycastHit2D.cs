// Stand-in for Unity's RaycastHit2D: what a 2D ray hit (collider null when nothing).
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D c, Vector2 p, float d, float f) { collider = c; point = p; distance = d; fraction = f; normal = Vector2.zero; }
        public Collider2D collider { get; }
        public Vector2 point { get; }
        public Vector2 normal { get; }
        public float distance { get; }
        public float fraction { get; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }
}
