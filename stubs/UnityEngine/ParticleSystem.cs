// Stand-in for Unity's (Shuriken) ParticleSystem: no particles; keeps whether it plays or is stopped.
// Play/Stop/Clear act on child systems too, as Unity's withChildren default does.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool playOnAwake = true, loop = true;
        public float duration = 5f;
        [System.NonSerialized] bool playing, begun;
        [System.NonSerialized] float startedAt;

        // A playOnAwake system is playing from when it is first looked at (it has no Awake message of its own).
        void Begin() { if (!begun) { begun = true; if (playOnAwake) { playing = true; startedAt = Time.time; } } }

        public bool isPlaying { get { Tick(); return playing; } }
        public bool isStopped { get { Tick(); return !playing; } }

        // A non-looping system stops once its duration has passed (no particles outlive it here).
        void Tick() { Begin(); if (playing && !loop && Time.time - startedAt >= duration) playing = false; }

        public void Play() => Play(true);
        public void Play(bool withChildren) => Each(withChildren, p => { if (!p.playing) { p.startedAt = Time.time; p.playing = true; } });
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => Each(withChildren, p => { p.playing = false; });
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { }

        void Each(bool withChildren, System.Action<ParticleSystem> a)
        {
            if (!withChildren) { Begin(); a(this); return; }
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) { p.Begin(); a(p); }
        }
    }
}
