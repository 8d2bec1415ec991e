// Stand-in for Unity's AnimationClip: a named clip with a length (no keyframes).
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        [SerializeField] float m_Length = 1f;
        public WrapMode wrapMode;
        public AnimationClip() { }
        internal AnimationClip(string name, float length) { this.name = name; m_Length = length; }
        public float length => m_Length;
    }
}
