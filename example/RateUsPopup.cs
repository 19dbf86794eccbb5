using UnityEngine;
using UnityEngine.UI;
using static Example.GameScene;

namespace Example
{
    /// <summary>
    /// The rate-us popup, which a won game opens: its message and the Yes and No buttons.
    /// </summary>
    public static class RateUsPopup
    {
        public static void Build(Transform canvas)
        {
            var popup = Child(canvas, "PopupRateUs").AddComponent<PopupRateUsUi>();
            Child(popup.transform, "Message").AddComponent<Text>().text = Localization.Get("Rate_Us_Message");
            Button(popup.transform, "YesButton").onClick.AddListener(popup.Pressed_YesButton);
            Button(popup.transform, "NoButton").onClick.AddListener(popup.Pressed_NoButton);
            Popup(popup);
        }
    }
}
