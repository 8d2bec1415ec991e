// Stand-in for Unity's AsyncOperation: finished at once.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone => true;
        public float progress => 1f;
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
