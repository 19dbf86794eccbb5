using UnityEngine;

/// <summary>
/// The game server's address, kept as the asset ServerConfig/ServerConfig. Request paths are added
/// to it as they are, so it ends with "/".
/// </summary>
[CreateAssetMenu]
public class GameServerInfo : ScriptableObject
{
    public string baseURL;

    public string GetBaseURL()
    {
        return baseURL;
    }
}
