// Stand-in for Unity's LayerMask: a layer bit mask, with a fixed table of the project's layer names.
namespace UnityEngine
{
    public struct LayerMask
    {
        [SerializeField] int m_Mask;

        // Unity's built-in layers plus the user layers this game uses.
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
            names[8] = "Fence"; names[9] = "Carrot";
        }

        public static implicit operator int(LayerMask m) => m.m_Mask;
        public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++) if (names[i] != null && names[i] == layerName) return i;
            return -1;
        }
    }
}
