// Stand-in for Unity's BoxCollider: a box (center, size) in the object's local space.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public override Bounds bounds => WorldBox(transform, center, size);
    }
}
