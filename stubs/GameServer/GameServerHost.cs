// Stand-in for the game's server: the HTTP front on 127.0.0.1, the router and the answer envelope.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class GameServerHost
    {
        private readonly Dictionary<string, Func<ServerRequest, ServerReply>> routes =
            new Dictionary<string, Func<ServerRequest, ServerReply>>();
        private readonly HashSet<string> openPaths = new HashSet<string>();
        private HttpListener listener;
        private Thread acceptThread;

        public GameServerState State { get; } = new GameServerState();

        public PhoneEndpoints Phones { get; } = new PhoneEndpoints();

        /// <summary>
        /// Unix seconds; tests may replace it with a simulated clock.
        /// </summary>
        public Func<long> Clock { get; set; } = () => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        public int Port { get; private set; }

        public string BaseUrl => "http://127.0.0.1:" + Port + "/";

        public GameServerHost()
        {
            new UserEndpoints(State).Register(this);
            new ServerEndpoints(State).Register(this);
            new DesignDataEndpoints(State).Register(this);
            new OnlineEndpoints(State).Register(this);
            new AdsEndpoints(State.Ads, this).Register();
            Phones.Register(this);
            new ShopEndpoints().Register(this);
            new LeaderboardEndpoints(State).Register(this);
            new ClanEndpoints(State).Register(this);
            new ChatEndpoints(State).Register(this);
        }

        /// <summary>
        /// Adds a POST path, matched without case. Unless needsUser is false, a call without a
        /// valid session is answered with status "error".
        /// </summary>
        public void Route(string path, Func<ServerRequest, ServerReply> handler, bool needsUser)
        {
            string key = path.Trim('/').ToLowerInvariant();
            routes[key] = handler;
            if (!needsUser)
                openPaths.Add(key);
        }

        /// <summary>
        /// Port 0 picks a free one; Port then tells which.
        /// </summary>
        public void Start(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer" };
            acceptThread.Start();
        }

        public void Stop()
        {
            if (listener == null)
                return;
            listener.Close();
            listener = null;
            acceptThread.Join();
        }

        private void AcceptLoop()
        {
            HttpListener current = listener;
            while (current.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = current.GetContext();
                }
                catch (Exception)
                {
                    break;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        private void Serve(HttpListenerContext context)
        {
            try
            {
                string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).Trim('/').ToLowerInvariant();
                if (path.StartsWith("mensch/img/") && path.EndsWith(".png") && path.Split('/').Length == 5)
                {
                    context.Response.ContentType = "image/png";
                    Write(context, BlankPng.Bytes, false);
                    return;
                }

                Func<ServerRequest, ServerReply> handler;
                if (!routes.TryGetValue(path, out handler))
                {
                    context.Response.StatusCode = 404;
                    Write(context, Encoding.UTF8.GetBytes("not found"), false);
                    return;
                }

                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();

                JObject envelope;
                string newSession;
                byte[] raw;
                lock (State)
                {
                    var request = new ServerRequest
                    {
                        Form = FormBody.Parse(body),
                        User = State.FindSession(SessionId(context.Request.Headers["Cookie"])),
                        Now = Clock()
                    };
                    ServerReply reply = request.User == null && !openPaths.Contains(path)
                        ? ServerReply.Error("not signed in")
                        : handler(request);
                    envelope = Envelope(reply, request);
                    newSession = request.NewSessionId;
                    raw = reply.Raw;
                }
                if (raw != null)
                {
                    Write(context, raw, false);
                    return;
                }

                if (newSession != null)
                    context.Response.Headers.Add("Set-Cookie", GameServerState.SessionCookie + "=" + newSession + "; path=/");
                context.Response.ContentType = "application/json; charset=utf-8";
                string acceptEncoding = context.Request.Headers["Accept-Encoding"] ?? "";
                Write(context, Encoding.UTF8.GetBytes(envelope.ToString(Formatting.None)), acceptEncoding.Contains("gzip"));
            }
            catch (Exception)
            {
                try
                {
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        private static JObject Envelope(ServerReply reply, ServerRequest request)
        {
            var envelope = new JObject
            {
                ["status"] = reply.Status,
                ["message"] = reply.Message ?? "",
                ["data"] = reply.Data == null ? JValue.CreateNull() : JToken.FromObject(reply.Data)
            };
            if (request.User != null)
            {
                envelope["userInfo"] = new JObject
                {
                    ["User"] = request.User.ToJson(),
                    ["serverTime"] = request.Now
                };
            }
            return envelope;
        }

        internal static string SessionId(string cookieHeader)
        {
            if (cookieHeader == null)
                return null;
            foreach (string part in cookieHeader.Split(';'))
            {
                string[] pair = part.Trim().Split('=', 2);
                if (pair.Length == 2 && pair[0] == GameServerState.SessionCookie)
                    return pair[1];
            }
            return null;
        }

        private static void Write(HttpListenerContext context, byte[] bytes, bool gzip)
        {
            if (gzip)
            {
                using (var packed = new MemoryStream())
                {
                    using (var zip = new GZipStream(packed, CompressionLevel.Fastest))
                        zip.Write(bytes, 0, bytes.Length);
                    bytes = packed.ToArray();
                }
                context.Response.AddHeader("Content-Encoding", "gzip");
            }
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
