// Stand-in for Unity's TextMesh: 3D text, kept as set.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
        public float characterSize = 1f;
    }
}
