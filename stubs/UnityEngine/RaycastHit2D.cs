// Stand-in for Unity's RaycastHit2D: what a 2D ray hit (collider null when nothing).
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D c) { collider = c; }
        public Collider2D collider { get; }
        public Transform transform => collider != null ? collider.transform : null;
    }
}
