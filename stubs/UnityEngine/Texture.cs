// Stand-in for Unity's Texture: the base of image assets.
namespace UnityEngine
{
    public class Texture : Object { }
}
