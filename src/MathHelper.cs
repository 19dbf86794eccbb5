using System.Reflection;
using System.Text;
using UnityEngine;

public static class MathHelper
{
    /// <summary>
    /// Reads 0xRRGGBB and ignores the top byte. Example: 0xFF8000 gives (1, 0.502, 0).
    /// </summary>
    public static Color IntToColor(int value, float alpha = 1f)
    {
        int red = (value >> 16) & 0xFF, green = (value >> 8) & 0xFF, blue = value & 0xFF;
        return new Color(red / 255f, green / 255f, blue / 255f, alpha);
    }

    /// <summary>
    /// Alpha is dropped. Components are expected within 0..1 so that each one fits in its own byte.
    /// </summary>
    public static int ColorToInt(Color color)
    {
        int R = Mathf.RoundToInt(color.r * 255);
        int G = Mathf.RoundToInt(color.g * 255);
        int B = Mathf.RoundToInt(color.b * 255);
        return (R << 16) + (G << 8) + B;
    }

    /// <summary>
    /// Reads 0xRRGGBBAA. Example: 0xFF0000FF gives opaque red.
    /// </summary>
    public static Color IntToColor32(uint value)
    {
        uint R = (value >> 24) & 0xFF,
                G = (value >> 16) & 0xFF,
                B = (value >> 8) & 0xFF,
                A = (value) & 0xFF;
        return new Color(R / 255f, G / 255f, B / 255f, A / 255f);
    }

    public static uint ColorToInt32(Color color)
    {
        // R is shifted as an int, so values of 128 or more set the sign bit. The unchecked cast
        // back to uint keeps the same bits.
        int _R = Mathf.RoundToInt(color.r * 255);
        uint G = (uint)Mathf.RoundToInt(color.g * 255);
        uint B = (uint)Mathf.RoundToInt(color.b * 255);
        uint A = (uint)Mathf.RoundToInt(color.a * 255);
        return (uint)((_R << 24) + (G << 16) + (B << 8) + (A));
    }

    /// <summary>
    /// 获取图片的平均颜色
    /// </summary>
    /// <param name="img">需要分析的图片</param>
    /// <param name="colors">计算颜色后追加的颜色</param>
    /// <returns>平均颜色</returns>
    public static Color GetAvgColor(Texture2D img, params Color[] colors)
    {
        Color32[] imgColors = img.GetPixels32();
        int pixels = imgColors.Length;
        float red = 0, green = 0, blue = 0;

        do
        {
            pixels--;
            red += imgColors[pixels].r;
            green += imgColors[pixels].g;
            blue += imgColors[pixels].b;
        } while (pixels > 0);
        pixels = imgColors.Length;
        // The result always has alpha 0, and each channel is truncated to a whole byte value
        // before it becomes a Color.
        Color avgRBG = new Color32((byte)(red / pixels), (byte)(green / pixels), (byte)(blue / pixels), 0);
        if (colors.Length > 0)
        {
            Color avgColors = GetColorsAvg(colors);
            // Equal weight for the texture average and the average of the extra colours.
            return (avgRBG + avgColors) * .5f;
        }
        else
        {
            return avgRBG;
        }
    }

    public static Color GetColorsAvg(params Color[] colors)
    {
        int pixels = colors.Length;
        float red = 0, green = 0, blue = 0;

        do
        {
            pixels--;
            red += colors[pixels].r;
            green += colors[pixels].g;
            blue += colors[pixels].b;
        } while (pixels > 0);
        pixels = colors.Length;

        // Alpha is always 0 here as well.
        return new Color(red / pixels, green / pixels, blue / pixels, 0);
    }

    /// <summary>
    /// 根据最大值返回指定范围的值
    /// </summary>
    /// <param name="OldValue">Old value.</param>
    /// <param name="OldMin">Old minimum.</param>
    /// <param name="OldMax">Old max.</param>
    /// <param name="NewMin">New minimum.</param>
    /// <param name="NewMax">New max.</param>
    public static float ToNewRange(float OldValue, float OldMin, float OldMax, float NewMin, float NewMax)
    {
        // Not clamped: values outside the old range extrapolate. Example: 5 in 0..10 mapped to
        // 100..200 gives 150. OldMin equal to OldMax divides by zero.
        return (OldValue - OldMin) * (NewMax - NewMin) / (OldMax - OldMin) + NewMin;
    }

    public static double ToNewRange(double OldValue, double OldMin, double OldMax, double NewMin, double NewMax)
    {
        return (OldValue - OldMin) * (NewMax - NewMin) / (OldMax - OldMin) + NewMin;
    }

    /// <summary>
    /// 获取格式化的时间字符串，轮盘见面时间倒计时用
    /// </summary>
    /// <param name="seconds">秒</param>
    /// <returns></returns>
    public static string FormattedTime(float seconds)
    {
        StringBuilder builder = new StringBuilder();
        // Example: 125.7 gives minutes 2 and seconds 5, so "02:05".
        int minutes = (int)seconds / 60;
        seconds %= 60;
        seconds = Mathf.Floor(seconds);
        if (minutes < 10)
        {
            builder.Append("0" + minutes.ToString());
        }
        else
        {
            builder.Append(minutes.ToString());
        }
        builder.Append(":");
        if (seconds < 10)
        {
            builder.Append("0" + seconds.ToString());
        }
        else
        {
            builder.Append(seconds.ToString());
        }
        return builder.ToString();
    }

    /// <summary>
    /// 获取朝向方向与目标方向围绕Y轴（或自定义向量）的方向（1,0,-1）
    /// </summary>
    /// <param name="fwd">Forward.</param>
    /// <param name="targetDir">Target dir.</param>
    /// <param name="up">Up.</param>
    public static float AngleDir(Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        // With up = Vector3.up, a target to the right of fwd gives 1 and one to the left gives -1.
        // Parallel or opposite directions give 0.
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);

        if (dir > 0.0f)
        {
            return 1.0f;
        }
        else if (dir < 0.0f)
        {
            return -1.0f;
        }
        else
        {
            return 0.0f;
        }
    }

    /// <summary>
    /// Return of the angle between two points the XZ plane
    /// 返回两点之间XZ与 正X方向的夹角，用元素转换+只计算点所成连线与X轴正方向的夹角，与两点顺序无关
    /// </summary>
    /// <param name="from">主体位置</param>
    /// <param name="to">参考当前位置</param>
    /// <returns></returns>
    public static float AngleXZ(Vector3 from, Vector3 to)
    {
        // Result in degrees, in the range -180..180. Example: from (1,0,0) to the origin gives 0;
        // swapping the two points gives 180.
        return Mathf.Atan2(from.z - to.z, from.x - to.x) * 180f / Mathf.PI;
    }

    /// <summary>
    /// Returns the Perp Product (x1.y2 - x2.y1).
    /// </summary>
    /// <param name="v1">vertor 1.</param>
    /// <param name="v2">vertor 2.</param>
    /// <returns></returns>
    public static float PerpProductXZ(Vector3 v1, Vector3 v2)
    {
        return PerpProduct(v1.x, v1.z, v2.x, v2.z);
    }
    /// <summary>
    /// Returns the Perp Product (x1.y2 - x2.y1).
    /// </summary>
    /// <param name="v1">Vertor 1.</param>
    /// <param name="v2">Vertor 2.</param>
    public static float PerpProduct(Vector2 v1, Vector2 v2)
    {
        return PerpProduct(v1.x, v1.y, v2.x, v2.y);
    }

    /// <summary>
    /// Returns the Perp Product (x1.y2 - x2.y1).
    /// </summary>
    /// <param name="v1_x">First x.</param>
    /// <param name="v1_y">First y.</param>
    /// <param name="v2_x">Second x.</param>
    /// <param name="v2_y">Second y.</param>
    public static float PerpProduct(float v1_x, float v1_y, float v2_x, float v2_y)
    {
        return v1_x * v2_y - v1_y * v2_x;
    }

    /// <summary>
    /// Return intersection point of two lines in XZ plane.
    /// 返回XZ平面上两条直线的交点。
    /// </summary>
    /// <param name="v1Pos"></param>
    /// <param name="v1Dir"></param>
    /// <param name="v2Pos"></param>
    /// <param name="v2Dir"></param>
    public static Vector3 IntersectionPointXZ(Vector3 v1Pos, Vector3 v1Dir, Vector3 v2Pos, Vector3 v2Dir)
    {
        // Get Delta X and Z
        Vector3 delta;
        delta.x = v2Pos.x - v1Pos.x;
        delta.z = v2Pos.z - v1Pos.z;
        delta.y = 0;

        // Get s coefficient
        float s = PerpProductXZ(delta, v2Dir) / PerpProductXZ(v1Dir, v2Dir);

        // Get 2D Intersection pos.x and pos.z
        Vector3 IP;
        IP.x = v1Pos.x + v1Dir.x * s;
        IP.z = v1Pos.z + v1Dir.z * s;
        // The returned point always has y = 0, whatever the input heights.
        IP.y = 0;

        return IP;
    }

    /// <summary>
    /// 在v0 到 v1  过度间隙 的插值
    /// </summary>
    /// <param name="v0"></param>
    /// <param name="v1"></param>
    /// <param name="t"></param>
    /// <returns></returns>
    public static float LerpOverThanRange(float v0, float v1, float t)
    {
        // Unlike Mathf.Lerp, t is not clamped. Example: v0 0, v1 10, t 1.5 gives 15.
        return (1 - t) * v0 + t * v1;
    }

    /// <summary>
    /// 在给定的疑似曲线上，二分法查找给定Y值的时间点
    /// </summary>
    /// <param name="curve"></param>
    /// <param name="expectedValue"></param>
    /// <param name="iterationCount"></param>
    /// <param name="maxDistanceFromExpectedValue"></param>
    /// <param name="CurveMultipler"></param>
    /// <returns></returns>
    public static float CurveBinarySearchForTime(AnimationCurve curve, float expectedValue, int iterationCount, float maxDistanceFromExpectedValue, float CurveMultipler = 1f)
    {
        // Setup binary search window
        float time;
        // The search covers curve times 0..1 only and assumes the curve rises with time, since a
        // low value moves the window later. Each pass halves the window, so 10 passes narrow it to
        // 1/1024.
        float windowMax = 1; //End time of the curve
        float windowMin = 0; //Start of the curve

        float value;
        float max;
        float min;
        do
        {
            //Refine times for value to search for
            time = (windowMax + windowMin) * .5f; //average of max and min points
            value = curve.Evaluate(time) * CurveMultipler;
            max = expectedValue + Mathf.Abs(maxDistanceFromExpectedValue);
            min = expectedValue - Mathf.Abs(maxDistanceFromExpectedValue);

            //if in range return the time
            if (value <= max && value >= min)
            {
                return time;
            }

            //Everything below this just narrows down where to find the next sample
            //We use less than and more than because we encapsulate whether its in range in the if above
            else if (value < expectedValue)
            {
                windowMin = time; //narrow search to be after current point
            }
            else if (value > expectedValue)
            {
                windowMax = time; //narrow search to be before current point
            }

            iterationCount--; //debug and prevent inifinte loop
        } while (iterationCount != 0);

        Debug.unityLogger.LogError(MethodBase.GetCurrentMethod().DeclaringType.Name, "Can not find Value closect is: " + value);
        // NaN means no sample fell within the tolerance before the iterations ran out.
        return float.NaN;
    }

    /// <summary>
    /// 从给定的list中找到绝对值最大的数
    /// </summary>
    /// <param name="values"></param>
    /// <returns></returns>
    public static float MaxValue(params float[] values)
    {
        // Needs at least one value. The sign is kept, and ties keep the earlier value. Example:
        // (-5, 3) gives -5.
        float currentValue = values[0];
        if (values.Length > 1)
        {
            for (int i = 1; i < values.Length; i++)
            {
                if (Mathf.Abs(currentValue) < Mathf.Abs(values[i]))
                {
                    currentValue = values[i];
                }
            }
        }
        return currentValue;
    }

    /// <summary>
    /// 以空间转换为轴旋转gameObject物体增量个欧角
    /// </summary>
    /// <param name="x">边动欧角</param>
    /// <param name="y">启动角度</param>
    /// <param name="z">方向角度</param>
    /// <param name="space">必须是有一定差异的坐标空间试图</param>
    public static void RotateInOtherSpace(Transform target, float x, float y, float z, Transform space)
    {
        var UpAxis = space.TransformVector(Vector3.up);
        var RightAxis = space.TransformVector(Vector3.right);
        var ForwardAxis = space.TransformVector(Vector3.forward);

        // Rotates about the space's axes in world terms: first y about its up, then x about its
        // right, then z about its forward.
        target.rotation =
            Quaternion.AngleAxis(z, ForwardAxis) *
            Quaternion.AngleAxis(x, RightAxis) *
            Quaternion.AngleAxis(y, UpAxis) * target.rotation;
    }

    /// <summary>
    /// 转换为Vector3的绝对值
    /// </summary>
    /// <param name="vector3"></param>
    /// <returns></returns>
    public static Vector3 AbsVector(Vector3 vector3)
    {
        vector3.x = Mathf.Abs(vector3.x);
        vector3.y = Mathf.Abs(vector3.y);
        vector3.z = Mathf.Abs(vector3.z);
        return vector3;
    }

    /// <summary>
    /// 限制一个Vector3 在给定的区间
    /// </summary>
    /// <param name="range"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public static Vector3 ClampBound(Bounds range, Vector3 point)
    {
        point.x = Mathf.Clamp(point.x, range.min.x, range.max.x);
        point.y = Mathf.Clamp(point.y, range.min.y, range.max.y);
        point.z = Mathf.Clamp(point.z, range.min.z, range.max.z);
        return point;
    }

    /// <summary>
    /// 获取需要转换的分辨率 在当前手机下的力度值
    /// </summary>
    /// <param name="Centimeter">厘米</param>
    public static float Centimeter2Pixel(float Centimeter)
    {
        // 2.54 cm per inch. Example: at 280 dpi, 1 cm is about 110 px.
        return Centimeter * GetDPI() / 2.54f;
    }

    /// <summary>
    /// 获取当前手机下的屏幕分辨率 对应的 厘米
    /// </summary>
    /// <param name="pixel">分辨率长度</param>
    public static float Pixel2Centimeter(float pixel)
    {
        return pixel * 2.54f / GetDPI();
    }

    /// <summary>
    /// 平板建议为160ppi 高清屏：270ppi=1920*1080像素/[(5英寸（屏幕尺寸）*2.54）厘米/英寸 (视觉上水平和垂直的可以不用考虑，这个公式只是W和H的- 对角）]
    /// </summary>
    private static float GetDPI()
    {
        // Screen.dpi is 0 when the device does not report it, so a fixed 280 is used instead.
        if (Screen.dpi != 0)
        {
            return Screen.dpi;
        }
        else
        {
            return 280;
        }
    }
}
