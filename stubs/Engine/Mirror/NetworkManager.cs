// Stand-in for Mirror's NetworkManager: starts the server or the client at networkAddress:networkPort (the TCP port Mirror's transport would hold), registers the prefabs, polls both in LateUpdate and calls the virtual On* hooks.
using System.Collections.Generic;
using UnityEngine;

namespace Mirror
{
    /// <summary>
    /// Binds the static connect events to the virtual hooks and drains both message queues each
    /// LateUpdate.
    /// </summary>
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;

        public string networkAddress = "localhost";
        public int networkPort = 7777;
        public GameObject playerPrefab;
        public List<GameObject> spawnPrefabs = new List<GameObject>();

        public virtual void Awake()
        {
            singleton = this;
        }

        public void StartServer()
        {
            NetworkServer.OnConnectedEvent = OnServerConnect;
            NetworkServer.OnDisconnectedEvent = OnServerDisconnect;
            NetworkServer.Listen(networkPort);
            OnStartServer();
        }

        public void StartClient()
        {
            if (playerPrefab != null) NetworkClient.RegisterPrefab(playerPrefab);
            foreach (GameObject prefab in spawnPrefabs) NetworkClient.RegisterPrefab(prefab);
            NetworkClient.OnConnectedEvent = OnClientConnect;
            NetworkClient.OnDisconnectedEvent = OnClientDisconnect;
            NetworkClient.Connect(networkAddress, networkPort);
            OnStartClient();
        }

        public void StopClient() => NetworkClient.Disconnect();

        public virtual void LateUpdate()
        {
            NetworkServer.Update();
            NetworkClient.Update();
        }

        public virtual void OnStartServer() { }
        public virtual void OnServerConnect(NetworkConnection conn) { }
        public virtual void OnServerDisconnect(NetworkConnection conn) { }
        public virtual void OnStartClient() { }

        /// <summary>
        /// Mirror's default also adds a player when autoCreatePlayer is set; this one only sends
        /// Ready.
        /// </summary>
        public virtual void OnClientConnect(NetworkConnection conn)
        {
            NetworkClient.Ready();
        }

        public virtual void OnClientDisconnect(NetworkConnection conn)
        {
            StopClient();
        }
    }
}
