/*
 * Plays video through the AVPro IMGUI display and overlays two optional buttons. One is a
 * transparent click area over the video that raises OnClick. The other is a square "X" in the
 * top-left corner that closes the video on the media player. Awake stores the shared style and
 * size in static fields, so every instance uses the values from the most recent Awake.
 */
using UnityEngine;

namespace ZenvoTor.Advertisment.CrossPromotion
{
    public class AdDisplay : RenderHeads.Media.AVProVideo.DisplayIMGUI
    {
        private static GUIStyle mystyle;

        private static GUIStyle closeStyle;

        private void Awake()
        {
            mystyle = new GUIStyle();
            mystyle.active = new GUIStyleState();
            // Sized from the longer screen side, for example 1920x1080 gives a 96-pixel square and
            // a 48-point close label.
            width = Mathf.Max(Screen.width, Screen.height) / 20;
            closeStyle = new GUIStyle("button");
            closeStyle.fontSize = width / 2;
        }
        static int width;

        public System.Action OnClick;

        public bool ClickButtonState;

        public bool CloseButtonState = true;

        private void OnGUI()
        {
            base.OnGUI();
            if (ClickButtonState)
            {
                GUI.depth = _depth;
                var rect = GetRect();
                // The click area starts at x = width with its width reduced by the same amount, so
                // it stays clear of the close button's column.
                if (GUI.Button(new Rect(width, rect.y, rect.width - width, rect.height), string.Empty, mystyle))
                {
                    if (OnClick != null)
                    {
                        OnClick.Invoke();
                    }
                }
            }
            if (CloseButtonState)
            {
                GUI.depth = _depth + 2;
                if (GUI.Button(new Rect(0, 0, width, width), "X", closeStyle))
                {
                    _mediaPlayer.CloseVideo();
                }
            }
        }
    }
}
