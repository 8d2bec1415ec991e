// Stand-in for Unity's AudioSource: keeps what plays; a clip plays for its length (scaled by pitch) in unscaled time unless looping. Silent.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        public float volume = 1f, pitch = 1f, panLevel = 1f;

        [System.NonSerialized] bool playing, paused;
        [System.NonSerialized] float startedAt, pausedAt;

        float Now => Time.realtimeSinceStartup;
        float Length => clip == null ? 0f : clip.length / System.Math.Max(System.Math.Abs(pitch), 0.01f);

        public bool isPlaying
        {
            get
            {
                if (!playing || paused) return false;
                if (loop || clip == null) return clip != null;
                if (Now - startedAt > Length) playing = false;
                return playing;
            }
        }
        public float time
        {
            get { if (!playing || clip == null) return 0f; float t = ((paused ? pausedAt : Now) - startedAt) * pitch; return loop && clip.length > 0 ? t % clip.length : System.Math.Min(t, clip.length); }
            set { startedAt = (paused ? pausedAt : Now) - value / System.Math.Max(System.Math.Abs(pitch), 0.01f); }
        }

        public void Play() { if (clip == null) return; playing = true; paused = false; startedAt = Now; }
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (playing && !paused) { paused = true; pausedAt = Now; } }
        public void UnPause() { if (paused) { startedAt += Now - pausedAt; paused = false; } }

        // The engine sends these to every Behaviour: a playOnAwake source starts when enabled, and any source stops when disabled.
        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() => Stop();
    }
}
