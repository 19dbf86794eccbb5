/// <summary>
/// Nine screen anchor positions for a banner, followed by string constants named for online,
/// offline, tutorial and return-to-main-with-timeout data.
/// </summary>
public enum BannerPosition
{
    TOP,
    TOP_LEFT,
    TOP_RIGHT,
    CENTER,
    CENTER_LEFT,
    CENTER_RIGHT,
    BOTTOM,
    BOTTOM_RIGHT,
    BOTTOM_LEFT
}

public static class DataCarrierKeys
{
    public const string ONLINE_DATA_KEY = "online_data_key";
    public const string OFFLINE_DATA_KEY = "offline_data_key";
    public const string TUTORIAL_DATA_KEY = "tutorial_data_key";
    public const string RETURN_TO_MAIN_WITH_TIMEOUT = "return_to_main_with_timeout";
}
