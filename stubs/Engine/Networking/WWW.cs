// Stand-in for UnityEngine.WWW: the old request type, carried out by the UnityWebRequest stand-in.
using System.Collections.Generic;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private readonly UnityWebRequest request;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            request = new UnityWebRequest(url, postData == null ? UnityWebRequest.kHttpVerbGET : UnityWebRequest.kHttpVerbPOST);
            if (postData != null) request.uploadHandler = new UploadHandlerRaw(postData) { contentType = "application/x-www-form-urlencoded" };
            if (headers != null)
                foreach (var header in headers) request.SetRequestHeader(header.Key, header.Value);
            request.SendWebRequest();
        }

        public bool isDone => request.isDone;
        public override bool keepWaiting => !isDone;
        public string error => request.isNetworkError || request.isHttpError ? request.error : null;
        public byte[] bytes => request.downloadHandler.data;
        public string text => request.downloadHandler.text;

        /// <summary>As Unity's, with the status line under "STATUS".</summary>
        public Dictionary<string, string> responseHeaders
        {
            get
            {
                var headers = new Dictionary<string, string>(request.GetResponseHeaders(), System.StringComparer.OrdinalIgnoreCase);
                // This holds only the code, without the reason phrase that Unity puts after it.
                headers["STATUS"] = "HTTP/1.1 " + request.responseCode;
                return headers;
            }
        }

        public Texture2D texture
        {
            get
            {
                var result = new Texture2D(1, 1);
                result.LoadImage(bytes);
                return result;
            }
        }
    }
}
