// Stand-in for Unity's Screen: a fixed-size virtual screen (1024x768 unless set).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1024;
        public static int height { get; internal set; } = 768;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; }
    }
}
