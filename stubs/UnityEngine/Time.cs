// Stand-in for Unity's Time: simulated, each frame lasts 1/30 s unscaled, so runs repeat exactly.
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameSeconds = 1f / 30f;
        internal static double scaledTime, realTime;
        internal static int frames;
        static float scale = 1f;

        /// <summary>
        /// Every frame is a fixed length here, while Unity measures the real duration of the last
        /// frame.
        /// </summary>
        public static float deltaTime => FrameSeconds * scale;
        public static float unscaledDeltaTime => FrameSeconds;
        public static float time => (float)scaledTime;
        public static float realtimeSinceStartup => (float)realTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale
        {
            get => scale;
            set => scale = value < 0f ? 0f : value;
        }
        internal static void Reset() { scaledTime = realTime = 0; frames = 0; scale = 1f; fixedDeltaTime = 0.02f; }
    }
}
