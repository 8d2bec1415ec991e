// Stand-in for Unity's Plane: points p with Dot(normal, p) + distance == 0.
using System;

namespace UnityEngine
{
    public struct Plane
    {
        Vector3 m_normal; float m_distance;
        public Plane(Vector3 inNormal, Vector3 inPoint) { m_normal = inNormal.normalized; m_distance = -Vector3.Dot(m_normal, inPoint); }

        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, m_normal);
            float ndot = -Vector3.Dot(ray.origin, m_normal) - m_distance;
            if (Math.Abs(vdot) < 1e-6f) { enter = 0f; return false; }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }
}
