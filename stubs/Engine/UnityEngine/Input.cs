// Stand-in for UnityEngine.Input: a phone has no keys, so none is ever down; the mouse (or one finger) is where the host puts it.
namespace UnityEngine
{
    public enum KeyCode { Space = 32, Escape = 27, S = 115 }

    public static class Input
    {
        internal static bool mouseHeld;
        internal static int mouseDownFrame = -1;
        internal static int mouseUpFrame = -1;

        public static bool GetKeyDown(KeyCode key) => false;

        public static string inputString => "";

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && Time.frameCount == mouseDownFrame;

        public static bool GetMouseButtonUp(int button) => button == 0 && Time.frameCount == mouseUpFrame;

        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
    }
}
