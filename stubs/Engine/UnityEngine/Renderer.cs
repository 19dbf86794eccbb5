// Stand-in for UnityEngine.Renderer and MeshRenderer: they hold their material; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material material { get; set; }
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer { }
}
