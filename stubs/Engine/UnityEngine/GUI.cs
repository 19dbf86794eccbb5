// Stand-in for Unity's immediate-mode GUI (OnGUI): nothing is drawn; a button answers the host's tap on its caption.
namespace UnityEngine
{
    public static class GUI
    {
        internal static string Pressed;
        internal static bool Hit;

        public static int depth { get; set; }

        public static void Label(Rect position, string text) { }

        public static bool Button(Rect position, string text)
        {
            if (Pressed == null || Pressed != text) return false;
            Pressed = null;
            Hit = true;
            return true;
        }

        public static bool Button(Rect position, string text, GUIStyle style) => Button(position, text);
    }

    public class GUIStyleState
    {
    }

    public class GUIStyle
    {
        public GUIStyleState active = new GUIStyleState();
        public int fontSize;

        public GUIStyle() { }

        public GUIStyle(string styleName) { }
    }
}
