/// <summary>
/// Five achievement ID constants whose field order does not follow their numbering, so refer to
/// them by name.
/// </summary>
public static class GPGSIds
{
    public const string achievement_achievement3 = "ACHIEVEMENT_ID_3";
    public const string achievement_achievement1 = "ACHIEVEMENT_ID_1";
    public const string achievement_achievement2 = "ACHIEVEMENT_ID_2";
    public const string achievement_achievement5 = "ACHIEVEMENT_ID_5";
    public const string achievement_achievement4 = "ACHIEVEMENT_ID_4";
}
