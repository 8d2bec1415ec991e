// Stand-in for Unity's WrapMode (animation wrap modes) and the Animation queue/play modes.
namespace UnityEngine
{
    public enum WrapMode { Once = 1, Default = 0 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
}
