// Stand-in for Unity's Physics2D: 2D rays against active 2D colliders' rectangles (a zero direction tests the origin point).
using System;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D best = default; float bestD = float.PositiveInfinity;
            var dir = direction.normalized;
            foreach (var o in Object.FindObjectsOfType(typeof(Collider2D)))
            {
                var c = (Collider2D)o;
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d;
                if (c.OverlapPoint(origin)) d = 0f;
                else if (dir == Vector2.zero || !Enter(c.bounds, origin, dir, out d) || d > distance) continue;
                if (d < bestD) { bestD = d; best = new RaycastHit2D(c); }
            }
            return best;
        }

        static bool Enter(Bounds b, Vector2 o, Vector2 dir, out float d)
        {
            var r = new Bounds(new Vector3(b.center.x, b.center.y, 0f), new Vector3(b.size.x, b.size.y, 1f));
            return r.IntersectRay(new Ray(new Vector3(o.x, o.y, 0f), new Vector3(dir.x, dir.y, 0f)), out d);
        }
    }
}
