// Stand-in for UnityEngine.ICanvasRaycastFilter: the interface a UI element implements to filter raycasts.
namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
