// Stand-in for Unity's Skybox component: the camera's sky material, kept as set.
namespace UnityEngine
{
    public class Skybox : Behaviour
    {
        public Material material;
    }
}
