// Stand-in for UnityEngine.Input: a key the host presses is down for the next frame only (Escape is the phone's back key); the mouse (or one finger) is where the host puts it.
namespace UnityEngine
{
    public enum KeyCode { Space = 32, Escape = 27, Alpha4 = 52, S = 115 }

    public static class Input
    {
        internal static KeyCode pressed;
        internal static int pressedFrame = -1;
        internal static bool mouseHeld;
        internal static int mouseDownFrame = -1;
        internal static int mouseUpFrame = -1;

        public static bool GetKeyDown(KeyCode key) => key == pressed && Time.frameCount == pressedFrame;

        /// <summary>The character of a letter or digit key pressed this frame.</summary>
        public static string inputString =>
            Time.frameCount == pressedFrame && (char.IsAsciiLetterLower((char)pressed) || char.IsAsciiDigit((char)pressed)) ? ((char)pressed).ToString() : "";

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && Time.frameCount == mouseDownFrame;

        public static bool GetMouseButtonUp(int button) => button == 0 && Time.frameCount == mouseUpFrame;

        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
    }
}
