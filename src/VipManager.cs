using System;

/// <summary>
/// vip is the Unix time at which the player's VIP ends.
/// </summary>
public class VipManager
{
    public static bool isVip(long vip)
    {
        return vip > new DateTimeOffset(ServerTimeAgent.Instance.ServerTime).ToUnixTimeSeconds();
    }
}
