// Stand-in for UnityEngine.Canvas, CanvasGroup and Camera: they hold their values; RectTransformUtility hit-tests a rect.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen and world are the same with no camera, as on an overlay canvas.</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 local = rect.InverseTransformPoint(cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint));
            return rect.rect.Contains(local);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectOfType<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }
}
