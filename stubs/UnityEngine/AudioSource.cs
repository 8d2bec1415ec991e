// Stand-in for Unity's AudioSource: keeps what plays; a clip plays for its length (scaled by pitch) in unscaled time unless looping. Silent.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        public float volume = 1f, pitch = 1f, panLevel = 1f;

        [System.NonSerialized] bool playing;
        [System.NonSerialized] float startedAt;

        float Now => Time.realtimeSinceStartup;
        float Length => clip == null ? 0f : clip.length / System.Math.Max(System.Math.Abs(pitch), 0.01f);

        public bool isPlaying
        {
            get
            {
                if (!playing) return false;
                if (loop || clip == null) return clip != null;
                if (Now - startedAt > Length) playing = false;
                return playing;
            }
        }

        public void Play() { if (clip == null) return; playing = true; startedAt = Now; }
        public void Stop() { playing = false; }

        // The engine sends these to every Behaviour: a playOnAwake source starts when enabled, and any source stops when disabled.
        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() => Stop();
    }
}
