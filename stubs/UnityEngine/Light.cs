// Stand-in for Unity's Light: lights nothing; keeps its settings.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }
}
