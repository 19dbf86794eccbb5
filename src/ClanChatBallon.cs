using System;
using UnityEngine;

public class ClanChatBallon : MonoBehaviour
{
    /// <summary>
    /// The elapsed time in its largest whole unit, for example "3 days ago".
    /// </summary>
    public static string GetPrettyDate(TimeSpan elapsed)
    {
        if (elapsed.TotalDays >= 1)
            return string.Format(Localization.Get("Days_Ago"), (int)elapsed.TotalDays);
        if (elapsed.TotalHours >= 1)
            return string.Format(Localization.Get("Hours_Ago"), (int)elapsed.TotalHours);
        if (elapsed.TotalMinutes >= 1)
            return string.Format(Localization.Get("Minutes_Ago"), (int)elapsed.TotalMinutes);
        return Localization.Get("Just_Now");
    }
}
