// Stand-in for Mirror's NetworkIdentity: the network id of a spawned object, which side it lives on, its owner and the connections that see it.
using System.Collections.Generic;
using UnityEngine;

namespace Mirror
{
    public sealed class NetworkIdentity : MonoBehaviour
    {
        /// <summary>
        /// The spawned objects of this process, on whichever side it is.
        /// </summary>
        public static readonly Dictionary<uint, NetworkIdentity> spawned = new Dictionary<uint, NetworkIdentity>();

        public uint netId { get; internal set; }
        public bool isServer { get; internal set; }
        public bool isClient { get; internal set; }
        public bool isLocalPlayer { get; internal set; }
        public NetworkConnection connectionToClient { get; internal set; }

        /// <summary>
        /// Who receives this object's spawn and RPCs; left empty, Spawn fills it with every ready
        /// connection.
        /// </summary>
        public Dictionary<int, NetworkConnection> observers;

        public NetworkBehaviour[] NetworkBehaviours => GetComponents<NetworkBehaviour>();

        private void Awake()
        {
            observers = new Dictionary<int, NetworkConnection>();
        }

        public void AddObserver(NetworkConnection conn)
        {
            observers[conn.connectionId] = conn;
        }

        private void OnDestroy()
        {
            if (netId != 0 && spawned.TryGetValue(netId, out var identity) && identity == this) spawned.Remove(netId);
        }
    }
}
