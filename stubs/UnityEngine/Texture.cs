// Stand-in for Unity's Texture: the base of image assets (size and sampling settings only).
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width => 0;
        public virtual int height => 0;
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }
}
