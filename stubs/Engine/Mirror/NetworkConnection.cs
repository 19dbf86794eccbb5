// Stand-in for Mirror's NetworkConnection over Telepathy-style TCP: each frame is a 4-byte big-endian length and a packed message; a reader thread queues received frames for the main thread.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Mirror
{
    /// <summary>
    /// The thread that Receive starts does all the reading: it connects if it is given a host, then
    /// turns the socket into queued frames between a Connect and a Disconnect message, while Send
    /// writes whole frames from the caller's thread under a lock on the client.
    /// </summary>
    public class NetworkConnection
    {
        public readonly int connectionId;
        public bool isConnected { get; internal set; }
        public bool isReady { get; internal set; }
        public NetworkIdentity identity { get; internal set; }

        private readonly TcpClient client;
        private readonly ConcurrentQueue<(NetworkConnection, byte[])> inbox;
        private NetworkStream stream;

        internal NetworkConnection(int connectionId, TcpClient client, ConcurrentQueue<(NetworkConnection, byte[])> inbox)
        {
            this.connectionId = connectionId;
            this.client = client;
            this.inbox = inbox;
            client.NoDelay = true;
        }

        /// <summary>
        /// With a host, connects first (the client side); the queue gets a ConnectMessage, every
        /// received frame, and a DisconnectMessage when the socket ends or fails.
        /// </summary>
        internal void Receive(string host, int port)
        {
            new Thread(() =>
            {
                try
                {
                    if (host != null) client.Connect(host, port);
                    stream = client.GetStream();
                    inbox.Enqueue((this, MessagePacker.Pack(new ConnectMessage())));
                    byte[] header = new byte[4];
                    while (true)
                    {
                        ReadFully(header);
                        byte[] frame = new byte[header[0] << 24 | header[1] << 16 | header[2] << 8 | header[3]];
                        ReadFully(frame);
                        inbox.Enqueue((this, frame));
                    }
                }
                catch (Exception)
                {
                }
                client.Close();
                inbox.Enqueue((this, MessagePacker.Pack(new DisconnectMessage())));
            }) { IsBackground = true, Name = "Mirror connection " + connectionId }.Start();
        }

        private void ReadFully(byte[] bytes)
        {
            for (int read = 0; read < bytes.Length;)
            {
                int n = stream.Read(bytes, read, bytes.Length - read);
                if (n == 0) throw new EndOfStreamException();
                read += n;
            }
        }

        public bool Send<T>(T message) where T : NetworkMessage
        {
            if (!isConnected) return false;
            byte[] frame = MessagePacker.Frame(message);
            try
            {
                lock (client) stream.Write(frame, 0, frame.Length);
                return true;
            }
            catch (Exception)
            {
                Disconnect();
                return false;
            }
        }

        public void Disconnect()
        {
            isConnected = false;
            isReady = false;
            client.Close();
        }

        public override string ToString() => "connection(" + connectionId + ")";
    }
}
