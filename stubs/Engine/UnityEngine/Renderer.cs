// Stand-in for UnityEngine.Renderer and MeshRenderer: they hold their material; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer { }
}
