using Mirror;
using StandIn;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The seat prefab of an online match, as the Game scene's ClientNetworkManager holds it; the
    /// server spawns the seats from a prefab of the same name.
    /// </summary>
    public static class NetworkPlayerPrefab
    {
        public static GameObject Build() => Host.Prefab("NetworkPlayer", typeof(NetworkIdentity), typeof(NetworkPlayer), typeof(InGameChat));
    }
}
