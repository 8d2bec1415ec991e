// Stand-in for Unity's Material: a shader and its named properties (colour, textures, texture offsets and scales), kept as set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField] string m_ShaderName = "Diffuse";
        [SerializeField] Color m_Color = Color.white;
        Shader m_Shader;
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();

        internal Material() { }
        public Material(Shader shader) { if (shader != null) { m_Shader = shader; m_ShaderName = shader.name; } }   // AssetLoader makes .mat assets with it
        public Material(Material source)
        {
            name = source.name; m_ShaderName = source.m_ShaderName; m_Shader = source.m_Shader; m_Color = source.m_Color;
            foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
            foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
            foreach (var kv in source.scales) scales[kv.Key] = kv.Value;
        }

        public Shader shader => m_Shader ??= Shader.Find(m_ShaderName);

        public Color color { get => m_Color; set => m_Color = value; }

        public Texture GetTexture(string n) => textures.TryGetValue(n, out var t) ? t : null;
        public void SetTexture(string n, Texture t) => textures[n] = t;
        /// <summary>
        /// Offsets and scales are stored, but nothing here reads them back or draws with them. In
        /// Unity they change how the texture is rendered.
        /// </summary>
        public void SetTextureOffset(string n, Vector2 v) => offsets[n] = v;
        public void SetTextureScale(string n, Vector2 v) => scales[n] = v;
    }
}
