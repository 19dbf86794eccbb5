/*
 * Converts the C# orientation value into the Java enum constant that has the same name. It reads a
 * static field named by ToString(), so the member names of both enums must match exactly.
 */
using UnityEngine;
namespace Lorlevan
{
public static class VideoOrientationExtension
{
    public static AndroidJavaObject OrientationEnumToJava(this VideoOrientation orientation)
    {
        AndroidJavaClass enumClass = new AndroidJavaClass("agency.lorlevan.sdk.VideoOrientation");
        AndroidJavaObject enumValue = enumClass.GetStatic<AndroidJavaObject>(orientation.ToString());
        return enumValue;
    }
}
}
