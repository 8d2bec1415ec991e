// Stand-in for Unity's Light: lights nothing.
namespace UnityEngine
{
    public class Light : Behaviour { }
}
