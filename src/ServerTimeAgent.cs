using System;
using UnityEngine;

/// <summary>
/// The server's clock: the last serverTime the server sent, moved on by the time passed since.
/// Until the first answer it is this device's clock.
/// </summary>
public class ServerTimeAgent
{
    private static ServerTimeAgent instance;
    public static ServerTimeAgent Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ServerTimeAgent();
            }
            return instance;
        }
    }

    private DateTime syncedTime = DateTime.Now;
    private float syncedAt = Time.realtimeSinceStartup;

    public DateTime ServerTime
    {
        get { return syncedTime.AddSeconds(Time.realtimeSinceStartup - syncedAt); }
    }

    public void SetServerTime(long unixTimeStamp)
    {
        syncedTime = UnixTimeStampToDateTime(unixTimeStamp);
        syncedAt = Time.realtimeSinceStartup;
    }

    public static DateTime UnixTimeStampToDateTime(long unixTimeStamp)
    {
        return DateTimeOffset.FromUnixTimeSeconds(unixTimeStamp).LocalDateTime;
    }
}
