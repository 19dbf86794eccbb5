/*
 * Maps a BannerPosition value to the Java enum constant of the same name, so the C# member names
 * must match the Java constants exactly.
 */
using UnityEngine;

namespace Lorlevan
{
    public static class BannerPositionExtension
    {
        public static AndroidJavaObject EnumToJava(this BannerPosition bannerPosition)
        {
            using (AndroidJavaClass enumClass = new AndroidJavaClass
                ("agency.lorlevan.sdk.BannerPosition"))
            {
                return enumClass.GetStatic<AndroidJavaObject>(bannerPosition.ToString());
            }
        }
    }
}
