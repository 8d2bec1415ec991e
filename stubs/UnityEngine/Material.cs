// Stand-in for Unity's Material: a shader and its named properties (colours, textures, offsets, scales, floats), kept as set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField] string m_ShaderName = "Diffuse";
        [SerializeField] Color m_Color = Color.white;
        Shader m_Shader;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        internal Material() { }
        public Material(Shader shader) { if (shader != null) this.shader = shader; }
        public Material(Material source)
        {
            name = source.name; m_ShaderName = source.m_ShaderName; m_Shader = source.m_Shader; m_Color = source.m_Color;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
            foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
            foreach (var kv in source.scales) scales[kv.Key] = kv.Value;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
        }

        public Shader shader
        {
            get => m_Shader ??= Shader.Find(m_ShaderName);
            set { m_Shader = value; m_ShaderName = value != null ? value.name : null; }
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }

        public Color GetColor(string n) => n == "_Color" ? m_Color : colors.TryGetValue(n, out var c) ? c : Color.clear;
        public void SetColor(string n, Color c) { if (n == "_Color") m_Color = c; else colors[n] = c; }
        public Texture GetTexture(string n) => textures.TryGetValue(n, out var t) ? t : null;
        public void SetTexture(string n, Texture t) => textures[n] = t;
        public Vector2 GetTextureOffset(string n) => offsets.TryGetValue(n, out var v) ? v : Vector2.zero;
        public void SetTextureOffset(string n, Vector2 v) => offsets[n] = v;
        public Vector2 GetTextureScale(string n) => scales.TryGetValue(n, out var v) ? v : Vector2.one;
        public void SetTextureScale(string n, Vector2 v) => scales[n] = v;
        public float GetFloat(string n) => floats.TryGetValue(n, out var f) ? f : 0f;
        public void SetFloat(string n, float f) => floats[n] = f;
    }
}
