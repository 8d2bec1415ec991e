// Stand-in for Unity's GUILayout: immediate-mode GUI that draws nothing, so no button is ever pressed.
namespace UnityEngine
{
    public static class GUILayout
    {
        public static bool Button(string text) => false;
    }
}
