using System;

/// <summary>
/// A message of the clan chat.
/// </summary>
public class ClanChatBallon : ClanChatListRecordBase
{
    /// <summary>
    /// How long ago, in its largest whole unit, e.g. "5 minutes ago".
    /// </summary>
    public static string GetPrettyDate(TimeSpan elapsed)
    {
        if (elapsed.TotalMinutes < 1)
        {
            return Localization.Get("Just_Now");
        }
        if (elapsed.TotalHours < 1)
        {
            return string.Format(Localization.Get("Minutes_Ago"), (int)elapsed.TotalMinutes);
        }
        if (elapsed.TotalDays < 1)
        {
            return string.Format(Localization.Get("Hours_Ago"), (int)elapsed.TotalHours);
        }
        return string.Format(Localization.Get("Days_Ago"), (int)elapsed.TotalDays);
    }
}
