using System;
using UnityEngine;

/// <summary>
/// The scene's name materials. vip is the Unix time at which the player's VIP ends.
/// </summary>
public class VipManager : MonoBehaviour
{
    public static VipManager Instance { get; private set; }

    public Material GoldenTextMaterial;
    public Material DefaultTextMaterial;

    private void Awake()
    {
        Instance = this;
    }

    public static bool isVip(long vip)
    {
        return vip > new DateTimeOffset(ServerTimeAgent.Instance.ServerTime).ToUnixTimeSeconds();
    }
}
