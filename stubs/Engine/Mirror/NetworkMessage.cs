// Stand-in for Mirror's messages: NetworkMessage, MessagePacker (the type's full name as its id, then the fields) and the system messages for connect, ready, spawn, destroy and remote calls.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using UnityEngine;

namespace Mirror
{
    /// <summary>
    /// There is no weaver: a message writes and reads its own fields.
    /// </summary>
    public interface NetworkMessage
    {
        void Serialize(NetworkWriter writer);
        void Deserialize(NetworkReader reader);
    }

    public static class MessagePacker
    {
        public static byte[] Pack<T>(T message) where T : NetworkMessage
        {
            var writer = new NetworkWriter();
            writer.WriteString(typeof(T).FullName);
            message.Serialize(writer);
            return writer.ToArray();
        }

        /// <summary>A message as it goes on the wire: a 4-byte big-endian length, then the packed message.</summary>
        public static byte[] Frame<T>(T message) where T : NetworkMessage
        {
            byte[] payload = Pack(message);
            byte[] frame = new byte[4 + payload.Length];
            BinaryPrimitives.WriteInt32BigEndian(frame, payload.Length);
            payload.CopyTo(frame, 4);
            return frame;
        }

        internal static void Register<T>(Dictionary<string, Action<NetworkConnection, NetworkReader>> handlers, Action<NetworkConnection, T> handler) where T : NetworkMessage, new()
        {
            handlers[typeof(T).FullName] = (conn, reader) =>
            {
                var message = new T();
                message.Deserialize(reader);
                handler(conn, message);
            };
        }

        /// <summary>
        /// A message nobody handles is dropped with an error, as Mirror does; a failing handler is
        /// logged and the next message still runs.
        /// </summary>
        internal static void Dispatch(Dictionary<string, Action<NetworkConnection, NetworkReader>> handlers, NetworkConnection conn, byte[] frame)
        {
            try
            {
                var reader = new NetworkReader(frame);
                string id = reader.ReadString();
                if (handlers.TryGetValue(id, out var handler)) handler(conn, reader);
                else Debug.LogError("No handler for message " + id + " from connection " + conn.connectionId);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public class ConnectMessage : NetworkMessage
    {
        public void Serialize(NetworkWriter writer) { }
        public void Deserialize(NetworkReader reader) { }
    }

    public class DisconnectMessage : NetworkMessage
    {
        public void Serialize(NetworkWriter writer) { }
        public void Deserialize(NetworkReader reader) { }
    }

    public class ReadyMessage : NetworkMessage
    {
        public void Serialize(NetworkWriter writer) { }
        public void Deserialize(NetworkReader reader) { }
    }

    /// <summary>
    /// The prefab is named as registered with NetworkClient.RegisterPrefab; payload holds each
    /// NetworkBehaviour's OnSerialize in component order.
    /// </summary>
    public class SpawnMessage : NetworkMessage
    {
        public uint netId;
        public bool isLocalPlayer;
        public string prefabName;
        public byte[] payload;

        public void Serialize(NetworkWriter writer)
        {
            writer.WritePackedUInt32(netId);
            writer.WriteBoolean(isLocalPlayer);
            writer.WriteString(prefabName);
            writer.WriteBytesAndSize(payload);
        }

        public void Deserialize(NetworkReader reader)
        {
            netId = reader.ReadPackedUInt32();
            isLocalPlayer = reader.ReadBoolean();
            prefabName = reader.ReadString();
            payload = reader.ReadBytesAndSize();
        }
    }

    public class ObjectDestroyMessage : NetworkMessage
    {
        public uint netId;

        public void Serialize(NetworkWriter writer) => writer.WritePackedUInt32(netId);
        public void Deserialize(NetworkReader reader) => netId = reader.ReadPackedUInt32();
    }

    /// <summary>
    /// A call of the method functionName on component componentIndex of object netId, with its
    /// arguments in payload.
    /// </summary>
    public class RemoteCallMessage : NetworkMessage
    {
        public uint netId;
        public int componentIndex;
        public string functionName;
        public byte[] payload;

        public void Serialize(NetworkWriter writer)
        {
            writer.WritePackedUInt32(netId);
            writer.WritePackedInt32(componentIndex);
            writer.WriteString(functionName);
            writer.WriteBytesAndSize(payload);
        }

        public void Deserialize(NetworkReader reader)
        {
            netId = reader.ReadPackedUInt32();
            componentIndex = reader.ReadPackedInt32();
            functionName = reader.ReadString();
            payload = reader.ReadBytesAndSize();
        }
    }

    public class CommandMessage : RemoteCallMessage { }

    public class RpcMessage : RemoteCallMessage { }
}
