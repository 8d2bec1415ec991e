// Stand-in for Unity's MeshRenderer: a Renderer for mesh objects.
namespace UnityEngine
{
    public class MeshRenderer : Renderer { }
}
