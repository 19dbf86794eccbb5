/*
 * Plain data types for ad results, errors and show options; the first three are marked
 * Serializable so their public fields can be serialized.
 */
using System;

[Serializable]
public class TapsellResult
{
    public string adId;
    public string zoneId;
}

[Serializable]
public class TapsellAdFinishedResult
{
    public string adId;
    public string zoneId;
    public bool completed;
    public bool rewarded;
}

[Serializable]
public class TapsellError
{
    public string error;
    public string zoneId;
}

public class TapsellShowOptions
{
    /// <summary>
    /// Rotation codes from 1 to 5 for rotationMode; they are static fields, not constants, so they
    /// can be reassigned.
    /// </summary>
    public static int ROTATION_LOCKED_PORTRAIT = 1;
    public static int ROTATION_LOCKED_LANDSCAPE = 2;
    public static int ROTATION_UNLOCKED = 3;
    public static int ROTATION_LOCKED_REVERSED_PORTRAIT = 4;
    public static int ROTATION_LOCKED_REVERSED_LANDSCAPE = 5;

    public int rotationMode = ROTATION_UNLOCKED;
    public bool backDisabled = false;
    public bool immersiveMode = false;
    public bool showDialog = false;
}
