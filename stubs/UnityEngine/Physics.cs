// Stand-in for Unity's Physics: rays against active, enabled colliders' world boxes; nothing is simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }

        // All hits, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (var o in Object.FindObjectsOfType(typeof(Collider)))
            {
                var c = (Collider)o;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Raycast(ray, out var h, maxDistance)) hits.Add(h);
            }
            // Unity's RaycastAll gives its hits in no set order, so sorting them by distance is
            // this stub's own behaviour.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }
}
