// Stand-in for Unity's Collider: a world-space box from the object's transform; no simulation.
// UpdateTriggers (the host calls it once a frame) sends OnTriggerEnter/OnTriggerExit when trigger boxes start or stop overlapping.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        // A plain collider is the unit box of its object.
        public virtual Bounds bounds => WorldBox(transform, Vector3.zero, Vector3.one);

        internal bool Live => this && m_Enabled && gameObject.activeInHierarchy;

        // The axis-aligned world box around a local box (center, size) under a transform.
        internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 e = size * 0.5f;
            var b = new Bounds(t.TransformPoint(center - e), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(t.TransformPoint(center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
            return b;
        }

        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            if (!Live || !HitDistance(ray, out float d) || d > maxDistance) return false;
            hit = new RaycastHit(this, d);
            return true;
        }

        // Distance along the ray to where it enters the box; a ray starting inside the box does not hit it, as in Unity.
        internal bool HitDistance(Ray ray, out float d)
        {
            Bounds b = bounds;
            if (b.Contains(ray.origin)) { d = 0f; return false; }
            return b.IntersectRay(ray, out d);
        }

        static readonly List<(Collider a, Collider b)> touching = new List<(Collider, Collider)>();

        public static void UpdateTriggers()
        {
            var all = new List<Collider>();
            foreach (var o in FindObjectsOfType(typeof(Collider))) if (((Collider)o).Live) all.Add((Collider)o);
            var now = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && all[i].bounds.Intersects(all[j].bounds))
                        now.Add((all[i], all[j]));
            var before = touching.ToArray();
            touching.Clear();
            foreach (var p in now)
            {
                int k = System.Array.FindIndex(before, q => (q.a == p.Item1 && q.b == p.Item2) || (q.a == p.Item2 && q.b == p.Item1));
                touching.Add(k >= 0 ? before[k] : p);
                if (k < 0) Send(p.Item1, p.Item2, "OnTriggerEnter");
            }
            // A pair whose collider was destroyed, disabled or deactivated just ends without a message, as in Unity.
            foreach (var q in before)
                if (q.a.Live && q.b.Live && !touching.Contains(q)) Send(q.a, q.b, "OnTriggerExit");
        }

        static void Send(Collider a, Collider b, string msg)
        {
            a.gameObject.SendMessage(msg, b, SendMessageOptions.DontRequireReceiver);
            if (a.Live && b.Live) b.gameObject.SendMessage(msg, a, SendMessageOptions.DontRequireReceiver);
        }
    }
}
