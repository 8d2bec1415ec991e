// Stand-in for Unity's Input: the state the host feeds through EngineHost (pointer = mouse button 0).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static Vector3 mouse;
        internal static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        internal static readonly HashSet<KeyCode> keysDown = new(), keysUp = new();

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButton(int button) => button >= 0 && button < 3 && held[button];
        public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && down[button];
        public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && up[button];
        /// <summary>
        /// A key reads as up during the frame after the one in which it was put in keysDown,
        /// because EndFrame moves those keys into keysUp. No separate release is tracked. Unity
        /// reports up on the frame the key is actually released.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) down[i] = up[i] = false;
            keysUp.Clear();
            foreach (var k in keysDown) keysUp.Add(k);
            keysDown.Clear();
        }
        internal static void Reset()
        {
            mouse = Vector3.zero;
            for (int i = 0; i < 3; i++) held[i] = down[i] = up[i] = false;
            keysDown.Clear(); keysUp.Clear();
        }
    }
}
