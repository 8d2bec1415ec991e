// Stand-in for Unity's AudioListener: the scene's ears; global volume and pause kept as set.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
