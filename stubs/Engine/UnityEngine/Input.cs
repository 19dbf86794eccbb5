// Stand-in for UnityEngine.Input: a key the host presses is down for the next frame only.
namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        internal static KeyCode pressed;
        internal static int pressedFrame = -1;

        public static bool GetKeyDown(KeyCode key) => key == pressed && Time.frameCount == pressedFrame;
    }
}
