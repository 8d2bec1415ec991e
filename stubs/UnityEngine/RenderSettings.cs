// Stand-in for Unity's RenderSettings: scene render values kept as set.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    }
}
