// Stand-in for Unity's Texture: the base of image assets (size only).
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width => 0;
        public virtual int height => 0;
    }
}
