// Stand-in for Mirror's NetworkClient: one connection to a server on this machine; it makes the spawned objects from the prefabs registered by name and runs their RPCs; received frames are handled in Update on the main thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using UnityEngine;

namespace Mirror
{
    /// <summary>
    /// Connect registers the client's handlers and starts the reader thread, and Update, which
    /// NetworkManager.LateUpdate calls each frame, drains the queue, so spawns, destroys and RPCs
    /// touch scene objects only on the main thread.
    /// </summary>
    public static class NetworkClient
    {
        public static NetworkConnection connection { get; private set; }
        public static bool isConnected => connection != null && connection.isConnected;
        public static NetworkIdentity localPlayer { get; private set; }
        public static Action<NetworkConnection> OnConnectedEvent;
        public static Action<NetworkConnection> OnDisconnectedEvent;

        private static readonly Dictionary<string, Action<NetworkConnection, NetworkReader>> handlers = new Dictionary<string, Action<NetworkConnection, NetworkReader>>();
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static ConcurrentQueue<(NetworkConnection, byte[])> inbox = new ConcurrentQueue<(NetworkConnection, byte[])>();

        public static void RegisterPrefab(GameObject prefab)
        {
            // Prefabs are keyed by GameObject name, so two prefabs with the same name overwrite
            // each other; Mirror keys them by asset id.
            prefabs[prefab.name] = prefab;
        }

        public static void RegisterHandler<T>(Action<NetworkConnection, T> handler) where T : NetworkMessage, new()
        {
            MessagePacker.Register(handlers, handler);
        }

        public static void Connect(string address, int port)
        {
            RegisterHandler<ConnectMessage>((conn, msg) =>
            {
                conn.isConnected = true;
                OnConnectedEvent?.Invoke(conn);
            });
            RegisterHandler<DisconnectMessage>((conn, msg) =>
            {
                conn.isConnected = false;
                OnDisconnectedEvent?.Invoke(conn);
            });
            RegisterHandler<SpawnMessage>(OnSpawn);
            RegisterHandler<ObjectDestroyMessage>(OnDestroy);
            RegisterHandler<RpcMessage>((conn, msg) =>
            {
                if (NetworkIdentity.spawned.TryGetValue(msg.netId, out NetworkIdentity identity)) NetworkBehaviour.Invoke(msg, identity);
            });
            inbox = new ConcurrentQueue<(NetworkConnection, byte[])>();
            connection = new NetworkConnection(0, new TcpClient(), inbox);
            connection.Receive(address, port);
        }

        public static bool Send<T>(T message) where T : NetworkMessage
        {
            if (connection == null) return false;
            return connection.Send(message);
        }

        public static bool Ready()
        {
            if (!isConnected || connection.isReady) return false;
            connection.isReady = true;
            return Send(new ReadyMessage());
        }

        /// <summary>
        /// Ends the connection and the objects it spawned here.
        /// </summary>
        public static void Disconnect()
        {
            connection?.Disconnect();
            connection = null;
            localPlayer = null;
            foreach (NetworkIdentity identity in NetworkIdentity.spawned.Values.Where(i => i.isClient).ToArray())
                UnityEngine.Object.Destroy(identity.gameObject);
            NetworkIdentity.spawned.Clear();
        }

        public static void Update()
        {
            ConcurrentQueue<(NetworkConnection, byte[])> current = inbox;
            while (current == inbox && current.TryDequeue(out var item)) MessagePacker.Dispatch(handlers, item.Item1, item.Item2);
        }

        private static void OnSpawn(NetworkConnection conn, SpawnMessage message)
        {
            if (!prefabs.TryGetValue(message.prefabName, out GameObject prefab))
            {
                Debug.LogError("Failed to spawn server object, did you forget to add it to the NetworkManager? prefab=" + message.prefabName);
                return;
            }
            GameObject obj = UnityEngine.Object.Instantiate(prefab);
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            identity.netId = message.netId;
            identity.isClient = true;
            identity.isLocalPlayer = message.isLocalPlayer;
            var reader = new NetworkReader(message.payload);
            foreach (NetworkBehaviour behaviour in identity.NetworkBehaviours) behaviour.OnDeserialize(reader, true);
            NetworkIdentity.spawned[message.netId] = identity;
            if (message.isLocalPlayer) localPlayer = identity;
        }

        private static void OnDestroy(NetworkConnection conn, ObjectDestroyMessage message)
        {
            if (!NetworkIdentity.spawned.TryGetValue(message.netId, out NetworkIdentity identity)) return;
            NetworkIdentity.spawned.Remove(message.netId);
            if (identity == localPlayer) localPlayer = null;
            UnityEngine.Object.Destroy(identity.gameObject);
        }
    }
}
