// Stand-in for Unity's KeyCode (the keys the game reads).
namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }
}
