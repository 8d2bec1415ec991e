// Stand-in for Unity's Input: the state the host feeds through EngineHost (pointer = mouse button 0).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static Vector3 mouse;
        internal static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        internal static readonly HashSet<KeyCode> keysHeld = new(), keysDown = new(), keysUp = new();

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButton(int button) => button >= 0 && button < 3 && held[button];
        public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && down[button];
        public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && up[button];
        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static bool anyKey => keysHeld.Count > 0 || held[0] || held[1] || held[2];
        public static bool anyKeyDown => keysDown.Count > 0 || down[0] || down[1] || down[2];
        public static int touchCount => 0;
        public static bool multiTouchEnabled { get; set; }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) down[i] = up[i] = false;
            keysUp.Clear();
            foreach (var k in keysDown) { keysUp.Add(k); keysHeld.Remove(k); }
            keysDown.Clear();
        }
        internal static void Reset()
        {
            mouse = Vector3.zero;
            for (int i = 0; i < 3; i++) held[i] = down[i] = up[i] = false;
            keysHeld.Clear(); keysDown.Clear(); keysUp.Clear();
        }
    }
}
