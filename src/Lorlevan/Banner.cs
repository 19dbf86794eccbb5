using UnityEngine;

namespace Lorlevan
{
    /// <summary>
    /// Banner ad wrapper; BuilderBanner.Build sets its Java banner.
    /// </summary>
    public class Banner : MonoBehaviour
    {
        public AndroidJavaObject bannerObject;
        public AndroidJavaObject currentActivity;

        public Banner(AndroidJavaObject _activity)
        {
            currentActivity = _activity;
        }
    }
}
