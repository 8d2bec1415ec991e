// Stand-in for Unity's RaycastHit: what a physics ray hit.
namespace UnityEngine
{
    public struct RaycastHit
    {
        internal RaycastHit(Collider c, Vector3 p, float d) { collider = c; point = p; distance = d; normal = Vector3.zero; }
        public Collider collider { get; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }
}
