/*
 * A hidden, persistent MonoBehaviour that is created on first use sends form POST requests and
 * texture downloads as coroutines, and both kinds share one cookie container and one header set. A
 * POST retries after a one-second wait on a network error, or when its body contains a rollback
 * message. An HTTP error ends it at once, as does the last try, and the result goes to the
 * request's callback as an HttpPostResponseData. A texture download first checks EzFileCache and
 * loads from a local file on a hit. Otherwise it caches the downloaded bytes, and it then resolves
 * a DataPromise. Cookies the server sets are kept in the container and sent on later requests,
 * unless a request supplies its own Cookie string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using UnityEngine;
using UnityEngine.Networking;

public class HttpWebRequestSender : MonoBehaviour
{
    /// <summary>
    /// Counts total tries, not extra ones. With 3, the tries are numbered 0, 1 and 2, and only a
    /// failure on try 2 is reported to the caller.
    /// </summary>
    public static int RetryCount = 3;

    private static HttpWebRequestSender instance;
    public static HttpWebRequestSender Instance
    {
        get
        {
            // Each first access after the instance has been destroyed builds a new GameObject. The
            // new instance has a fresh cookie container, so earlier cookies are lost.
            if (instance == null)
            {
                GameObject getObject = new GameObject("HttpWebRequestSender");
                instance = getObject.AddComponent<HttpWebRequestSender>();
                getObject.hideFlags = HideFlags.HideAndDontSave;
                // DontDestroyOnLoad is only called in play mode. An instance made outside play
                // mode is still hidden but is not kept across scene loads.
                if (Application.isPlaying)
                    DontDestroyOnLoad(getObject);

                instance.ResetCookie();
            }
            return instance;
        }
    }

    /// <summary>
    /// Read and written by both coroutines. ResetCookie replaces it, which drops every cookie
    /// stored so far.
    /// </summary>
    private CookieContainer cookieContainer;
    /// <summary>
    /// Added to every POST. Texture downloads send all of these except Accept-Encoding.
    /// </summary>
    private Dictionary<string, string> headers;

    public HttpWebRequestSender()
    {
        cookieContainer = new CookieContainer();

        headers = new Dictionary<string, string>
        {
            {"Accept-Encoding", "gzip"},
            {"MENSCHAGENT", "Unity"}
        };
    }
    /// <summary>
    /// Requires a GameServerInfo asset at Resources path ServerConfig/ServerConfig. It seeds one
    /// cookie with path "/" for the base URL, so that cookie goes with every request to that host.
    /// </summary>
    public void ResetCookie()
    {
        cookieContainer = new CookieContainer();
        string baseURL = Resources.Load<GameServerInfo>("ServerConfig/ServerConfig").GetBaseURL();
        cookieContainer.Add(new Uri(baseURL), new Cookie("XDEBUG_SESSION", "XDEBUG_ECLIPSE", "/"));
    }

    /// <summary>
    /// Joins each cookie's text with a trailing ';', for example "a=1;b=2;". It returns an empty
    /// string when the URL has no cookies.
    /// </summary>
    public string GetCookieString(Uri uri)
    {
        string outString = string.Empty;
        foreach (var item in cookieContainer.GetCookies(uri))
        {
            outString += item.ToString() + ";";
        }
        return outString;
    }

    /// <summary>
    /// Returns at once. The result only reaches the caller through data.OnComplete, and a failure
    /// is reported through it too.
    /// </summary>
    public void SendPostRequest(HttpPostRequestData PostData)
    {
        StartCoroutine(SendRequest(PostData));
    }

    IEnumerator SendRequest(HttpPostRequestData data)
    {
        int currentTry = 0;
        // Without a callback the tries end as they do with one, and the answer goes nowhere.
        if (data.OnComplete == null)
            data.OnComplete = resp => { };

        // Each pass builds a new request. Paths that deliver a result break out, and paths that
        // retry fall through to the increment.
        while (currentTry < RetryCount)
        {
            Debug.unityLogger.Log(GetType().Name, string.Format("Send URL [{0}]: {1}\npostData: {2}", currentTry, data.URL, data.PostData));
            // When the device is offline it reports RequestTimeout with the text "RequestTimeout"
            // and makes no further tries.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                data.OnComplete(new HttpPostResponseData(HttpStatusCode.RequestTimeout, "RequestTimeout", data.OnComplete));
                break;
            }

            using (var w = new UnityWebRequest(data.URL, UnityWebRequest.kHttpVerbPOST))
            {
                // With an empty or null PostData the POST goes out with no body.
                if (!string.IsNullOrEmpty(data.PostData))
                {
                    w.uploadHandler = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(data.PostData));
                    w.uploadHandler.contentType = "application/x-www-form-urlencoded";
                }
                w.downloadHandler = new DownloadHandlerBuffer();
                // TimeOut is in seconds. The parameterless HttpPostRequestData constructor leaves
                // it at 0, which UnityWebRequest treats as no timeout.
                w.timeout = data.TimeOut;

                foreach (var item in headers)
                {
                    w.SetRequestHeader(item.Key, item.Value);
                }

                // A non-empty data.Cookie replaces the container's cookies for the URL outright;
                // the two are not merged.
                string cookie = GetCookieString(new Uri(data.URL));
                if (!string.IsNullOrEmpty(data.Cookie))
                    cookie = data.Cookie;
                w.SetRequestHeader("Cookie", cookie);

                yield return w.SendWebRequest();

                // A network error waits one second and tries again. Only on the last try is the
                // error reported, with responseCode cast to HttpStatusCode.
                if (w.isNetworkError)
                {
                    Debug.unityLogger.LogError(GetType().Name, "Received: " + w.error + " responseCode: " + w.responseCode + " URL: " + data.URL + "\n" + w.downloadHandler.text);
                    if (currentTry == RetryCount - 1)
                    {
                        data.OnComplete(new HttpPostResponseData((HttpStatusCode)w.responseCode, w.error, data.OnComplete));
                        break;
                    }
                    else
                    {
                        yield return new WaitForSeconds(1);
                    }
                }
                else if (w.isHttpError)
                {
                    Debug.unityLogger.LogError(GetType().Name, "Received: " + w.error + " responseCode: " + w.responseCode + " URL: " + data.URL + "\n" + w.downloadHandler.text);
                    data.OnComplete(new HttpPostResponseData((HttpStatusCode)w.responseCode, w.error, data.OnComplete));
                    break;
                }
                else
                { 
                    string responseData = w.downloadHandler.text;

                    // When Content-Encoding mentions gzip, the raw bytes are decompressed and
                    // decoded as UTF-8, and that text replaces downloadHandler.text.
                    if (w.GetResponseHeaders().ContainsKey("Content-Encoding")
                        && w.GetResponseHeaders()["Content-Encoding"].Contains("gzip"))
                    {
                        byte[] dd = Decompress(w.downloadHandler.data);
                        responseData = System.Text.Encoding.UTF8.GetString(dd);
                    }
                    Debug.unityLogger.Log(GetType().Name, "Received: URL: " + data.URL + "\n" + responseData);
                    
                    // Stores cookies under the request URL, so later calls to GetCookieString for
                    // that host include them.
                    if (w.GetResponseHeaders().ContainsKey("SET-COOKIE"))
                    {
                        cookieContainer.SetCookies(new Uri(data.URL), w.GetResponseHeaders()["SET-COOKIE"]);
                        Debug.unityLogger.Log(GetType().Name, "Received SET-COOKIE for URL: " + data.URL);
                    }

                    // Clears UnityWebRequest's own cookie cache after every successful response,
                    // leaving cookieContainer as the store this class reads cookies from.
                    UnityWebRequest.ClearCookieCache();

                    // A body containing "message":"rollback" is retried after one second. On the
                    // last try it is delivered as a normal response; with RetryCount 3, tries 0
                    // and 1 retry and try 2 delivers.
                    if(responseData.Contains("\"message\":\"rollback\"")
                        && currentTry != RetryCount - 1)
                    {
                        yield return new WaitForSeconds(1);
                    }
                    else
                    {
                        data.OnComplete(new HttpPostResponseData((HttpStatusCode)w.responseCode, responseData, data.OnComplete));
                        break;
                    }
                }
            }
            currentTry++;
        }
    }

    /// <summary>
    /// Inflates gzip data fully into memory and returns the bytes. Input that is not gzip makes
    /// GZipStream throw.
    /// </summary>
    private static byte[] Decompress(byte[] data)
    {
        using (var compressedStream = new MemoryStream(data))
        {
            using (var outStream = new MemoryStream())
            {
                using (var decompressStream = new GZipStream(compressedStream, CompressionMode.Decompress))
                {
                    CopyTo(decompressStream, outStream);
                }
                return outStream.ToArray();
            }
        }
    }

    /// <summary>
    /// Copies in 2048-byte chunks until Read returns 0 and returns the byte count, which Decompress
    /// does not use.
    /// </summary>
    private static long CopyTo(Stream source, Stream destination)
    {
        byte[] buffer = new byte[2048];
        int bytesRead;
        long totalBytes = 0;
        while ((bytesRead = source.Read(buffer, 0, buffer.Length)) > 0)
        {
            destination.Write(buffer, 0, bytesRead);
            totalBytes += bytesRead;
        }
        return totalBytes;
    }

    /// <summary>
    /// The promise comes back unresolved. DownloadTexture resolves it once, with false and null on
    /// failure or true and the texture on success.
    /// </summary>
    public DataPromise<Texture2D> GetTexture(HttpTextureRequestData TextureData)
    {
        DataPromise<Texture2D> returnValue = new DataPromise<Texture2D>();
        StartCoroutine(DownloadTexture(TextureData, returnValue));
        return returnValue;
    }

    IEnumerator DownloadTexture(HttpTextureRequestData data, DataPromise<Texture2D> promise)
    {
        // A non-empty cache result is a local path. The URL on the caller's own data object is
        // rewritten to load from that file.
        string cache = EzFileCache.Read(data.URL);
        if (!string.IsNullOrEmpty(cache))
        {
            data.URL = "File://" + cache;
        }

        int currentTry = 0;

        while (currentTry < RetryCount)
        {
            // A cached texture still loads when offline. Without a cache hit, being offline fails
            // at once with no retries.
            if (Application.internetReachability == NetworkReachability.NotReachable
                && string.IsNullOrEmpty(cache))
            {
                if (promise != null)
                    promise.Resolve(false, null);
                break;
            }

            using (var w = UnityWebRequestTexture.GetTexture(data.URL, true))
            {
                // Replaces the handler that GetTexture created, so the nonReadable argument passed
                // above no longer applies.
                w.downloadHandler = new DownloadHandlerTexture();
                w.timeout = data.TimeOut;

                foreach (var item in headers)
                {
                    // Accept-Encoding is left out because texture bytes go straight to the texture
                    // handler, with no decompression step.
                    if (item.Key != "Accept-Encoding")
                        w.SetRequestHeader(item.Key, item.Value);
                }

                string cookie = GetCookieString(new Uri(data.URL));
                if (!string.IsNullOrEmpty(data.Cookie))
                    cookie = data.Cookie;
                w.SetRequestHeader("Cookie", cookie);

                yield return w.SendWebRequest();

                if (promise != null)
                {
                    if (w.isNetworkError)
                    {
                        Debug.unityLogger.LogError(GetType().Name, "Received: " + w.error + " responseCode: " + w.responseCode + " URL: " + data.URL);
                        if (currentTry == RetryCount - 1)
                        {
                            promise.Resolve(false, null);
                            break;
                        }
                        else
                        {
                            yield return new WaitForSeconds(1);
                        }
                    }
                    else if (w.isHttpError)
                    {
                        Debug.unityLogger.LogError(GetType().Name, "Received: " + w.error + " responseCode: " + w.responseCode + " URL: " + data.URL + "\n" + w.downloadHandler.text);
                        promise.Resolve(false, null);
                        break;
                    }
                    else
                    {
                        Texture2D responseData = DownloadHandlerTexture.GetContent(w);

                        // Only fresh downloads are cached. At this point data.URL is still the
                        // original remote URL, so it serves as the cache key.
                        if (string.IsNullOrEmpty(cache))
                            EzFileCache.Cache(w.downloadHandler.data, data.URL);

                        // The headers are checked for null before lookup, unlike in the POST path.
                        if (w.GetResponseHeaders() != null
                            && w.GetResponseHeaders().ContainsKey("SET-COOKIE"))
                        {
                            cookieContainer.SetCookies(new Uri(data.URL), w.GetResponseHeaders()["SET-COOKIE"]);
                            Debug.unityLogger.Log(GetType().Name, "Received SET-COOKIE for URL: " + data.URL);
                        }

                        UnityWebRequest.ClearCookieCache();
                        promise.Resolve(true, responseData);

                        break;
                    }
                }
            }
            currentTry++;
        }
    }
}

/// <summary>
/// simple encapsulation of the HttpStatusCode and the response object
/// </summary>
public class HttpPostResponseData
{
    public HttpStatusCode StatusCode;
    public string Response;
    /// <summary>
    /// Holds the same callback that receives this object.
    /// </summary>
    public OnHttpWebRequestComplete OnComplete;
    public MessageBox messageBox;

    public HttpPostResponseData(HttpStatusCode statusCode, string response, OnHttpWebRequestComplete OnCompleteMethod)
    {
        StatusCode = statusCode;
        Response = response;
        OnComplete = OnCompleteMethod;
    }
}

/// <summary>
/// simple encapsulation of the post information
/// </summary>
public class HttpPostRequestData
{
    /// <summary>
    /// Applied when the constructor gets a timeout of 0 or less; for example, -5 becomes 30.
    /// </summary>
    public static int DefaultTimeOutInSeconds = 30;

    public string URL;
    public string PostData;
    public OnHttpWebRequestComplete OnComplete;
    public int TimeOut;
    public string Cookie;

    public HttpPostRequestData(string url, string postData, OnHttpWebRequestComplete OnCompleteMethod, int timeOut = 0)
    {
        URL = url;
        PostData = postData;
        OnComplete = OnCompleteMethod;
        TimeOut = timeOut > 0 ? timeOut : DefaultTimeOutInSeconds;
    }

    /// <summary>
    /// Leaves every field unset, TimeOut at 0 and OnComplete null. SendRequest replaces a null
    /// OnComplete with a no-op.
    /// </summary>
    public HttpPostRequestData()
    {
    }
}

/// <summary>
/// simple encapsulation of the Texture2D information
/// </summary>
public class HttpTextureRequestData
{
    /// <summary>
    /// Applied when the constructor gets a timeout of 0 or less.
    /// </summary>
    public static int DefaultTimeOutInSeconds = 20;

    public int TimeOut;
    public string URL;
    public string Cookie;

    public HttpTextureRequestData(string url, int timeOut = 0)
    {
        URL = url;
        TimeOut = timeOut > 0 ? timeOut : DefaultTimeOutInSeconds;
    }
}

/// <summary>
/// simple encapsulation of the HttpStatusCode and the response texture
/// </summary>
public class HttpTextureResponseData
{
    public HttpStatusCode StatusCode;
    public Texture2D Response;

    public HttpTextureResponseData(HttpStatusCode statusCode, Texture2D response)
    {
        StatusCode = statusCode;
        Response = response;
    }
}
