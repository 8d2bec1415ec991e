// Stand-in for Unity's Transform: the hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTf;
        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal Transform() { }

        public Vector3 position
        {
            get => parentTf == null ? localPosition : parentTf.TransformPoint(localPosition);
            set => localPosition = parentTf == null ? value : parentTf.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentTf == null ? localRotation : parentTf.rotation * localRotation;
            set => localRotation = parentTf == null ? value : Quaternion.Inverse(parentTf.rotation) * value;
        }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        /// <summary>
        /// Multiplies the scales axis by axis and ignores rotation, while Unity derives lossyScale
        /// from the whole world matrix. For a child turned 90 degrees about z under a parent scaled
        /// (2,1,1), this gives (2,1,1) where Unity gives (1,2,1), and SetParent inherits the
        /// difference.
        /// </summary>
        public Vector3 lossyScale => parentTf == null ? localScale : Vector3.Scale(parentTf.lossyScale, localScale);
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

        public Transform parent { get => parentTf; set => SetParent(value, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTf) return;
            for (var t = p; t != null; t = t.parentTf) if (t == this) return;
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            bool before = go.activeInHierarchy;
            parentTf?.children.Remove(this);
            parentTf = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            EngineHost.ActivationChanged(go, before);
        }
        internal void DetachForDestroy() { parentTf?.children.Remove(this); parentTf = null; }

        public Transform root { get { var t = this; while (t.parentTf != null) t = t.parentTf; return t; } }
        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
        /// throws a UnityException instead.
        /// </summary>
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();

        public Transform Find(string name)
        {
            Transform cur = this;
            foreach (var part in name.Split('/'))
            {
                Transform next = null;
                foreach (var c in cur.children) if (c.go.name == part) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }
        public Transform FindChild(string name) => Find(name);

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localRotation * Vector3.Scale(localScale, p) + localPosition;
            return parentTf == null ? local : parentTf.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = parentTf == null ? p : parentTf.InverseTransformPoint(p);
            var v = Quaternion.Inverse(localRotation) * (local - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);

        public void Rotate(Vector3 eulerAngles) => Rotate(eulerAngles, Space.Self);
        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            var q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }
    }
}
