// Stand-in for Unity's legacy Animation: keeps which clips play, advances them with Time.time and plays queued clips in turn.
// Nothing is animated. With clips given (clip, m_Animations) unknown names are refused as in Unity; an Animation given no clips
// at all (the art is left out) makes a 1-second clip for any name asked.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        [SerializeField] AnimationClip[] m_Animations = new AnimationClip[0];

        readonly List<AnimationState> states = new List<AnimationState>();
        readonly List<AnimationState> queue = new List<AnimationState>();
        [System.NonSerialized] float lastTime = float.NaN;
        [System.NonSerialized] bool inited;

        List<AnimationState> States
        {
            get
            {
                if (!inited)
                {
                    inited = true;
                    if (clip != null) Add(clip, clip.name);
                    foreach (var c in m_Animations) if (c != null && Find(c.name) == null) Add(c, c.name);
                }
                return states;
            }
        }
        bool Declared => clip != null || m_Animations.Length > 0;
        AnimationState Find(string n) { foreach (var s in states) if (s.name == n) return s; return null; }
        AnimationState Add(AnimationClip c, string n) { var s = new AnimationState(n, c) { wrapMode = c.wrapMode }; states.Add(s); return s; }
        AnimationState Get(string n)
        {
            if (n == null || States == null) return null;
            var s = Find(n);
            return s != null || Declared ? s : Add(new AnimationClip(n, 1f), n);
        }

        public AnimationState this[string name] { get { Sync(); return Get(name); } }
        public IEnumerator GetEnumerator() { Sync(); return States.ToArray().GetEnumerator(); }

        public bool isPlaying { get { Sync(); foreach (var s in states) if (s.enabled) return true; foreach (var q in queue) if (q.enabled) return true; return false; } }
        public bool IsPlaying(string name) { Sync(); var s = Find(name); if (s != null && s.enabled) return true; foreach (var q in queue) if (q.enabled && q.name == name) return true; return false; }

        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        public bool Play(string animation, PlayMode mode)
        {
            Sync();
            var s = Get(animation);
            if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
            foreach (var o in states) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) Stop(o);
            queue.Clear();
            // Begin rewinds even a clip that is already playing; Unity's Play leaves a playing
            // clip's time as it is.
            Begin(s);
            return true;
        }
        /// <summary>
        /// fadeLength is ignored: the clip starts at once and others on its layer stop, where Unity
        /// blends them over fadeLength seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength) => Play(animation);
        public AnimationState PlayQueued(string animation) => PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer);
        public AnimationState PlayQueued(string animation, QueueMode qm, PlayMode mode)
        {
            Sync();
            var src = Get(animation);
            if (src == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return null; }
            if (qm == QueueMode.PlayNow || !isPlaying) { Play(animation, mode); return src; }
            // The queued copy keeps the clip's own name; Unity names such a copy with a " - Queued
            // Clone" suffix.
            var s = new AnimationState(animation, src.clip) { wrapMode = src.wrapMode, speed = src.speed, layer = src.layer };
            queue.Add(s);
            return s;
        }
        public AnimationState CrossFadeQueued(string animation, float fadeLength) => PlayQueued(animation);

        // The engine sends OnEnable to every Behaviour: the default clip starts when the object becomes active.
        void OnEnable() { if (playAutomatically && clip != null) Play(clip.name); }

        void Begin(AnimationState s) { s.enabled = true; s.time = 0f; }
        static void Stop(AnimationState s) { s.enabled = false; s.time = 0f; }
        WrapMode ModeOf(AnimationState s) => s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;

        // Advances playing states by the game time passed since the last look; finished "once" clips stop and queued ones start.
        void Sync()
        {
            float now = Time.time;
            float dt = float.IsNaN(lastTime) ? 0f : now - lastTime;
            lastTime = now;
            if (dt <= 0f) return;
            var playing = new List<AnimationState>();
            foreach (var s in states) if (s.enabled) playing.Add(s);
            foreach (var q in queue) if (q.enabled) playing.Add(q);
            float leftover = float.PositiveInfinity;
            bool anyLeft = false;
            foreach (var s in playing)
            {
                s.time += dt * s.speed;
                var m = ModeOf(s);
                if ((m == WrapMode.Once || m == WrapMode.Default) && s.speed > 0f && s.time >= s.length)
                {
                    leftover = System.Math.Min(leftover, (s.time - s.length) / s.speed);
                    Stop(s);
                    if (queue.Contains(s)) queue.Remove(s);
                }
                else anyLeft = true;
            }
            if (!anyLeft && queue.Count > 0)
            {
                var next = queue.Find(q => !q.enabled);
                if (next != null)
                {
                    Begin(next);
                    if (!float.IsInfinity(leftover) && leftover > 0f) { lastTime = now - leftover; Sync(); }
                }
            }
        }
    }
}
