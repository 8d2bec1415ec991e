// Stand-in for Unity's AnimationState: the playback state of one clip inside an Animation.
namespace UnityEngine
{
    public class AnimationState
    {
        internal AnimationState(string name, AnimationClip clip) { this.name = name; this.clip = clip; }
        public static implicit operator bool(AnimationState s) => s != null;
        public string name { get; set; }
        public AnimationClip clip { get; }
        public float length => clip != null ? clip.length : 0f;
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public bool enabled { get; set; }
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }
    }
}
