// Stand-in for Unity's Rigidbody: nothing is simulated; settings kept as set.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
    }
}
