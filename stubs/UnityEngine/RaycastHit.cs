// Stand-in for Unity's RaycastHit: what a physics ray hit.
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal RaycastHit(Collider c, float d) { collider = c; distance = d; }
        public Collider collider { get; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }
}
