// Stand-in for Unity's TrailRenderer: a Renderer that would draw a trail behind a moving object.
namespace UnityEngine
{
    public class TrailRenderer : Renderer { }
}
