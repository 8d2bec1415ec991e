// Stand-in for Unity's AudioClip: a named sound with a length in seconds (no samples).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField] float m_Length;
        public AudioClip() { }
        public float length => m_Length;
    }
}
