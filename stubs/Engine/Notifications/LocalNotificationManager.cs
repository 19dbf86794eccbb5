// Stand-in for the phone's local notifications as the game queues them: nothing is shown; what was queued is kept.
using System;
using System.Collections.Generic;

public static class LocalNotificationManager
{
    /// <summary>The delays of the promotion reminders queued so far, in order.</summary>
    public static readonly List<TimeSpan> QueuedPromotions = new List<TimeSpan>();

    public static void EnqueuePromotionNotification(TimeSpan delay)
    {
        QueuedPromotions.Add(delay);
    }
}
