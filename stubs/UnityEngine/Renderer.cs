// Stand-in for Unity's Renderer: draws nothing; keeps enabled and materials (.material/.materials hand out per-renderer copies, as Unity does).
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        [System.NonSerialized] bool instanced;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; }
        }
        public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set => m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }

        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set => sharedMaterial = value;
        }
        public Material[] materials
        {
            get { Instance(); return (Material[])m_Materials.Clone(); }
            set => sharedMaterials = value;
        }

        void Instance()
        {
            // Copies are made only on the first read, so a material set later is handed out
            // uncopied, where Unity would copy it on the next .material read.
            if (instanced) return;
            instanced = true;
            for (int i = 0; i < m_Materials.Length; i++)
                if (m_Materials[i] != null)
                {
                    string n = m_Materials[i].name;
                    m_Materials[i] = new Material(m_Materials[i]) { name = n + " (Instance)" };
                }
        }
    }
}
