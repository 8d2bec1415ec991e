// Stand-in for Unity's Rigidbody: nothing is simulated.
namespace UnityEngine
{
    public class Rigidbody : Component { }
}
