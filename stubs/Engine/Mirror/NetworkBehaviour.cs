// Stand-in for Mirror's NetworkBehaviour without the weaver: commands and RPCs are sent explicitly by method name with a NetworkWriter, and the other side calls that method with a NetworkReader.
using System;
using UnityEngine;

namespace Mirror
{
    [RequireComponent(typeof(NetworkIdentity))]
    public class NetworkBehaviour : MonoBehaviour
    {
        public NetworkIdentity netIdentity => GetComponent<NetworkIdentity>();
        public uint netId => netIdentity.netId;
        public bool isServer => netIdentity.isServer;
        public NetworkConnection connectionToClient => netIdentity.connectionToClient;

        /// <summary>
        /// The spawn carries what this writes, so a client's copy starts with the server's values.
        /// </summary>
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) => false;

        public virtual void OnDeserialize(NetworkReader reader, bool initialState)
        {
        }

        /// <summary>
        /// Runs cmdName on the server's copy; the server only accepts it from the owner.
        /// </summary>
        protected void SendCommandInternal(string cmdName, NetworkWriter writer)
        {
            NetworkClient.Send(Call(new CommandMessage(), cmdName, writer));
        }

        /// <summary>
        /// Runs rpcName on every observer's copy.
        /// </summary>
        protected void SendRPCInternal(string rpcName, NetworkWriter writer)
        {
            var message = Call(new RpcMessage(), rpcName, writer);
            foreach (NetworkConnection conn in netIdentity.observers.Values)
                if (conn.isReady) conn.Send(message);
        }

        protected void SendTargetRPCInternal(NetworkConnection conn, string rpcName, NetworkWriter writer)
        {
            conn.Send(Call(new RpcMessage(), rpcName, writer));
        }

        private T Call<T>(T message, string functionName, NetworkWriter writer) where T : RemoteCallMessage
        {
            message.netId = netId;
            message.componentIndex = Array.IndexOf(netIdentity.NetworkBehaviours, this);
            message.functionName = functionName;
            message.payload = writer.ToArray();
            return message;
        }

        internal static void Invoke(RemoteCallMessage message, NetworkIdentity identity)
        {
            NetworkBehaviour behaviour = identity.NetworkBehaviours[message.componentIndex];
            Runtime.FindMethod(behaviour.GetType(), message.functionName).Invoke(behaviour, new object[] { new NetworkReader(message.payload) });
        }
    }
}
