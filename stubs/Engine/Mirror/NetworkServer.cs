// Stand-in for Mirror's NetworkServer: listens on 127.0.0.1, keeps the connections, spawns objects to their observers and runs the owners' commands; received frames are handled in Update on the main thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace Mirror
{
    /// <summary>
    /// Listen registers the server's handlers and starts an accept thread whose connections all
    /// feed one shared queue; Update drains that queue on the main thread, and Spawn, Destroy and
    /// OnCommand work through the shared NetworkIdentity.spawned table.
    /// </summary>
    public static class NetworkServer
    {
        public static bool active { get; private set; }
        public static readonly Dictionary<int, NetworkConnection> connections = new Dictionary<int, NetworkConnection>();
        public static Action<NetworkConnection> OnConnectedEvent;
        public static Action<NetworkConnection> OnDisconnectedEvent;

        private static readonly Dictionary<string, Action<NetworkConnection, NetworkReader>> handlers = new Dictionary<string, Action<NetworkConnection, NetworkReader>>();
        private static readonly ConcurrentQueue<(NetworkConnection, byte[])> inbox = new ConcurrentQueue<(NetworkConnection, byte[])>();
        private static TcpListener listener;
        private static int nextConnectionId = 1;
        private static uint nextNetId = 1;

        public static void Listen(int port)
        {
            // Binds to loopback only, so no other machine can connect; Mirror's transports listen
            // on all addresses.
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            active = true;
            RegisterHandler<ConnectMessage>((conn, msg) =>
            {
                conn.isConnected = true;
                connections[conn.connectionId] = conn;
                OnConnectedEvent?.Invoke(conn);
            });
            RegisterHandler<DisconnectMessage>((conn, msg) =>
            {
                conn.isConnected = false;
                conn.isReady = false;
                connections.Remove(conn.connectionId);
                OnDisconnectedEvent?.Invoke(conn);
            });
            RegisterHandler<ReadyMessage>((conn, msg) => SetClientReady(conn));
            RegisterHandler<CommandMessage>(OnCommand);
            TcpListener current = listener;
            new Thread(() =>
            {
                try
                {
                    while (true) new NetworkConnection(Interlocked.Increment(ref nextConnectionId) - 1, current.AcceptTcpClient(), inbox).Receive(null, 0);
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true, Name = "Mirror server" }.Start();
        }

        /// <summary>
        /// A second handler for the same message replaces the first.
        /// </summary>
        public static void RegisterHandler<T>(Action<NetworkConnection, T> handler) where T : NetworkMessage, new()
        {
            MessagePacker.Register(handlers, handler);
        }

        public static void Update()
        {
            while (inbox.TryDequeue(out var item)) MessagePacker.Dispatch(handlers, item.Item1, item.Item2);
        }

        /// <summary>
        /// This only sets the flag, while Mirror's also spawns the objects the connection observes,
        /// so objects spawned before a client is ready are not sent to it later.
        /// </summary>
        public static void SetClientReady(NetworkConnection conn)
        {
            conn.isReady = true;
        }

        /// <summary>
        /// Gives the object a network id and sends it to its observers; with an owner it is that
        /// connection's player object.
        /// </summary>
        public static void Spawn(GameObject obj, NetworkConnection ownerConnection = null)
        {
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            identity.netId = nextNetId++;
            identity.isServer = true;
            identity.connectionToClient = ownerConnection;
            if (identity.observers.Count == 0)
                foreach (NetworkConnection conn in connections.Values.Where(c => c.isReady)) identity.AddObserver(conn);
            NetworkIdentity.spawned[identity.netId] = identity;

            var writer = new NetworkWriter();
            foreach (NetworkBehaviour behaviour in identity.NetworkBehaviours) behaviour.OnSerialize(writer, true);
            string prefabName = obj.name.EndsWith("(Clone)") ? obj.name.Substring(0, obj.name.Length - 7) : obj.name;
            foreach (NetworkConnection conn in identity.observers.Values)
                conn.Send(new SpawnMessage { netId = identity.netId, isLocalPlayer = conn == ownerConnection, prefabName = prefabName, payload = writer.ToArray() });
        }

        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player)
        {
            if (conn.identity != null) return false;
            conn.identity = player.GetComponent<NetworkIdentity>();
            Spawn(player, conn);
            return true;
        }

        public static void Destroy(GameObject obj)
        {
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            foreach (NetworkConnection conn in identity.observers.Values) conn.Send(new ObjectDestroyMessage { netId = identity.netId });
            if (identity.connectionToClient != null && identity.connectionToClient.identity == identity) identity.connectionToClient.identity = null;
            UnityEngine.Object.Destroy(obj);
        }

        private static void OnCommand(NetworkConnection conn, CommandMessage message)
        {
            if (!NetworkIdentity.spawned.TryGetValue(message.netId, out NetworkIdentity identity) || identity.connectionToClient != conn)
            {
                Debug.LogWarning("Command " + message.functionName + " for object " + message.netId + " without authority from " + conn);
                return;
            }
            NetworkBehaviour.Invoke(message, identity);
        }
    }
}
