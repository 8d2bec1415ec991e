// Stand-in for Unity's Rect: an axis-aligned 2D rectangle.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Rect : IEquatable<Rect>
    {
        float m_x, m_y, m_w, m_h;
        public Rect(float x, float y, float width, float height) { m_x = x; m_y = y; m_w = width; m_h = height; }

        public float x { get => m_x; set => m_x = value; }
        public float y { get => m_y; set => m_y = value; }
        public float width { get => m_w; set => m_w = value; }
        public float height { get => m_h; set => m_h = value; }
        /// <summary>
        /// With a negative width this gives the smaller edge and xMax the larger one, while in
        /// Unity xMin is always x and xMax is x plus width.
        /// </summary>
        public float xMin { get => Math.Min(m_x, m_x + m_w); set { float xm = xMax; m_x = value; m_w = xm - m_x; } }
        public float yMin { get => Math.Min(m_y, m_y + m_h); set { float ym = yMax; m_y = value; m_h = ym - m_y; } }
        public float xMax { get => Math.Max(m_x, m_x + m_w); set => m_w = value - m_x; }
        public float yMax { get => Math.Max(m_y, m_y + m_h); set => m_h = value - m_y; }

        public static bool operator ==(Rect a, Rect b) => a.m_x == b.m_x && a.m_y == b.m_y && a.m_w == b.m_w && a.m_h == b.m_h;
        public static bool operator !=(Rect a, Rect b) => !(a == b);
        public bool Equals(Rect o) => this == o;
        public override bool Equals(object o) => o is Rect r && this == r;
        public override int GetHashCode() => HashCode.Combine(m_x, m_y, m_w, m_h);
        public override string ToString()
        {
            var c = CultureInfo.InvariantCulture;
            return "(x:" + m_x.ToString("F2", c) + ", y:" + m_y.ToString("F2", c) + ", width:" + m_w.ToString("F2", c) + ", height:" + m_h.ToString("F2", c) + ")";
        }
    }
}
