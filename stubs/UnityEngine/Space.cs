// Stand-in for Unity's Space (Transform.Rotate/Translate frame).
namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }
}
