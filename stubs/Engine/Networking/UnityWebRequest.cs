// Stand-in for UnityEngine.Networking.UnityWebRequest: real HTTP through HttpClient; the fixed hosts the code names go to this machine through the host map.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        /// <summary>Host name to "127.0.0.1:PORT"; a mapped URL goes there over plain http.</summary>
        internal static readonly Dictionary<string, string> HostMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "game-server.example", "127.0.0.1:8080" },
            { "auth.example", "127.0.0.1:8080" },
            { "game-assets.example", "127.0.0.1:8080" },
        };

        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false, AutomaticDecompression = System.Net.DecompressionMethods.None })
        {
            Timeout = Timeout.InfiniteTimeSpan
        };

        private readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        private Dictionary<string, string> responseHeaders;
        private Task task;

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public int timeout { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;
        /// <summary>
        /// Unlike Unity, where isDone only polls, reading it here blocks until the request has
        /// finished, so any check after SendWebRequest sees it done; before SendWebRequest it is
        /// false.
        /// </summary>
        public bool isDone => task != null && task.Wait(Timeout.Infinite);

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public void SetRequestHeader(string name, string value) => requestHeaders[name] = value;

        public Dictionary<string, string> GetResponseHeaders() => responseHeaders;

        /// <summary>
        /// Does nothing here, where Unity clears its cookie cache; this client keeps no cookies
        /// anyway, since UseCookies is off.
        /// </summary>
        public static void ClearCookieCache() { }

        /// <summary>The request runs at once; the frame that waits on it sees it done.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            task = Task.Run(Send);
            return new UnityWebRequestAsyncOperation(this);
        }

        private async Task Send()
        {
            var uri = new Uri(url);
            if (uri.IsFile)
            {
                Finish(200, File.ReadAllBytes(uri.LocalPath), new Dictionary<string, string>());
                return;
            }
            if (HostMap.TryGetValue(uri.Host, out string target))
                uri = new Uri("http://" + target + uri.PathAndQuery);

            var message = new HttpRequestMessage(new HttpMethod(method), uri);
            if (uploadHandler != null)
            {
                message.Content = new ByteArrayContent(uploadHandler.data);
                if (uploadHandler.contentType != null) message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
            }
            else if (method == kHttpVerbPOST)
                message.Content = new ByteArrayContent(Array.Empty<byte>());
            foreach (var header in requestHeaders.Where(h => !string.IsNullOrEmpty(h.Value)))
                message.Headers.TryAddWithoutValidation(header.Key, header.Value);

            using var cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            try
            {
                using HttpResponseMessage response = await client.SendAsync(message, cancel.Token);
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (var header in response.Headers.Concat(response.Content.Headers))
                    headers[header.Key] = string.Join(",", header.Value);
                Finish((long)response.StatusCode, await response.Content.ReadAsByteArrayAsync(), headers);
                if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
            {
                isNetworkError = true;
                error = e is OperationCanceledException ? "Request timeout" : e.Message;
                Finish(0, Array.Empty<byte>(), new Dictionary<string, string>());
            }
        }

        private void Finish(long code, byte[] body, Dictionary<string, string> headers)
        {
            responseCode = code;
            responseHeaders = headers;
            // A request made with no download handler gets a buffer here, so its body can be read;
            // in Unity such a request keeps none.
            if (downloadHandler == null) downloadHandler = new DownloadHandlerBuffer();
            downloadHandler.data = body;
        }

        /// <summary>
        /// Frees nothing; Unity's Dispose releases the request and its handlers.
        /// </summary>
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; }

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public override bool isDone => webRequest.isDone;
    }

    public abstract class UploadHandler
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            this.data = data;
        }
    }

    public abstract class DownloadHandler
    {
        public byte[] data { get; internal set; } = Array.Empty<byte>();
        public string text => System.Text.Encoding.UTF8.GetString(data);
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public static Texture2D GetContent(UnityWebRequest request)
        {
            var texture = new Texture2D(1, 1);
            texture.LoadImage(request.downloadHandler.data);
            return texture;
        }
    }

    public static class UnityWebRequestTexture
    {
        /// <summary>
        /// nonReadable is ignored here; in Unity it makes the texture unreadable from scripts.
        /// </summary>
        public static UnityWebRequest GetTexture(string uri, bool nonReadable) =>
            new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET) { downloadHandler = new DownloadHandlerTexture() };
    }
}
