// Stand-in for Unity's BoxCollider2D: a rectangle (center, size) in the object's local x/y plane.
namespace UnityEngine
{
    public class BoxCollider2D : Collider2D
    {
        public Vector2 center = Vector2.zero;
        public Vector2 size = Vector2.one;
        public override Bounds bounds => Collider.WorldBox(transform, center, new Vector3(size.x, size.y, 0f));
    }
}
