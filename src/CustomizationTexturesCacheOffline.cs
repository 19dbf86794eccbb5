using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds CustomizationTexturesCache's place until CustomizationTexturesCache.cs and the HTTP stack
/// it downloads through are in the build: no image is fetched, so icons keep their blank textures.
/// Delete this file when CustomizationTexturesCache.cs leaves the Compile Remove list.
/// </summary>
public static class CustomizationTexturesCache
{
    public static void GetCustomItemTexture(string itemName, Action<Texture2D> OnResult)
    {
    }

    public static void GetCustomItemTexture(string itemName, object loading, params RawImage[] targets)
    {
    }

    public static void GetTeamRingTexture(int teamIndex, RawImage target)
    {
    }
}
