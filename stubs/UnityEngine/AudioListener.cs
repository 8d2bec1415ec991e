// Stand-in for Unity's AudioListener: the scene's ears.
namespace UnityEngine
{
    public class AudioListener : Behaviour { }
}
