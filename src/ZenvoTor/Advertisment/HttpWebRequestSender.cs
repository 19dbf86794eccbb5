/*
 * Runs HTTP requests through Unity's WWW as coroutines on one component that is created lazily and
 * kept across scene loads. Each request gets up to RetryCount attempts. POST requests go through
 * SendPostRequest and SendRequest and report an HttpPostResponseData to the request's OnComplete.
 * Texture, text and byte downloads go through DownloadingThing, and the public wrappers cast its
 * object result. All requests send one shared cookie string. A handled successful response whose
 * Set-Cookie value contains FC= replaces that cookie for later requests.
 */
using System;
using System.Net;
using System.Collections;
using System.Collections.Generic;
using ZenvoTor.AdProject.Helper;
using UnityEngine;

namespace ZenvoTor.Advertisment
{
    public class HttpWebRequestSender : MonoBehaviour
    {
        /// <summary>
        /// Set only by the Instance getter, which creates the GameObject and component on first
        /// access.
        /// </summary>
        private static HttpWebRequestSender m_Instance;
        /// <summary>
        /// Sent as the Cookie header on every request; it starts empty.
        /// </summary>
        private string CookieString = string.Empty;

        /// <summary>
        /// Each coroutine writes this at the start of an attempt and reads it in its timeout check.
        /// </summary>
        private float StartTime;
        /// <summary>
        /// Number of attempts per request for both coroutines; at 0 or below no request is sent and
        /// no callback fires.
        /// </summary>
        public static int RetryCount = 3;

        public static HttpWebRequestSender Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new GameObject("HttpWebRequestSender").AddComponent<HttpWebRequestSender>();
                }
                return m_Instance;
            }
            private set { m_Instance = value; }
        }

        private void Awake()
        {
            // Keeps the singleton and its running coroutines alive across scene changes.
            DontDestroyOnLoad(gameObject);
        }

        public void ResetCookie()
        {
            // Later requests send an empty Cookie header until a response supplies a new FC=
            // cookie.
            CookieString = string.Empty;
        }

        /// <summary>
        /// Returns at once; the result arrives on a later frame through PostData.OnComplete.
        /// </summary>
        public void SendPostRequest(HttpPostRequestData PostData)
        {
            StartCoroutine(SendRequest(PostData));
        }

        /// <summary>
        /// Each attempt builds a fresh WWW and polls it once per frame. An error whose STATUS
        /// header contains 403 ends at once with Forbidden. Other errors retry after a one-second
        /// pause. A timeout retries immediately. The last attempt reports BadRequest or
        /// RequestTimeout.
        /// </summary>
        private IEnumerator SendRequest(HttpPostRequestData data)
        {
            GameObject connectingUI = null;
            for (int i = 0; i < RetryCount; i++)
            {
                string url = data.URL;
                byte[] bytes = data.PostData;
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("Cookie", CookieString);
                headers.Add("PROFCAGENT", "Unity");
                var w = new WWW(url, bytes, headers);
                // Stamped in unscaled time, so a Time.timeScale of 0 does not stop the timeout.
                StartTime = Time.unscaledTime;
                while (true)
                {
                    // Yields first, so completion is first checked on the next frame.
                    yield return null;
                    if (w.isDone)
                    {

                        // Without OnComplete the finished request ends here, with no result
                        // handling.
                        if (data.OnComplete != null)
                        {
                            if (w.error == null)
                            {
                                if (connectingUI != null)
                                {
                                    Destroy(connectingUI);
                                }
                                string response = w.text;
                                if (w.responseHeaders.ContainsKey("SET-COOKIE"))
                                {
                                    // The whole header value, not just the FC= part, becomes the
                                    // next Cookie header.
                                    if (w.responseHeaders["SET-COOKIE"].Contains("FC="))
                                    {
                                        CookieString = w.responseHeaders["SET-COOKIE"];
                                    }
                                    Adlogger.Log("SET-COOKIE received");
                                }
                                HttpPostResponseData resp = new HttpPostResponseData(
                                    HttpStatusCode.OK,
                                   response,
                                   data.OnComplete);
                                data.OnComplete(resp);
                                yield break;
                            }
                            else
                            {
                                // A 403 is not retried and is reported even when the request is
                                // Silent.
                                if (w.responseHeaders.ContainsKey("STATUS") && w.responseHeaders["STATUS"].Contains("403"))
                                {
                                    data.OnComplete(new HttpPostResponseData(HttpStatusCode.Forbidden, w.error, data.OnComplete));
                                    yield break;
                                }

                                // On the final attempt, Silent suppresses the BadRequest callback,
                                // so the caller receives no result at all.
                                if (i == RetryCount - 1)
                                {
                                    if (connectingUI != null)
                                    {
                                        Destroy(connectingUI);
                                    }
                                    if (!data.Silent)
                                    {
                                        data.OnComplete(new HttpPostResponseData(HttpStatusCode.BadRequest, w.error, data.OnComplete));
                                    }
                                    yield break;
                                }
                                // After the pause, break leaves the polling loop and the check
                                // below moves to the next attempt.
                                yield return new WaitForSeconds(1);
                                break;
                            }
                        }
                        else
                        {
                            yield break;
                        }
                    }
                    // TimeOut is in milliseconds: 5000 allows 5.0 seconds, and 0 gives up on the
                    // first frame where the request isn't done.
                    if (Time.unscaledTime - StartTime > data.TimeOut / 1000.0f)
                    {
                        break;
                    }
                }
                // Reached after an error break; continue skips the timeout handling below.
                if (w.isDone && w.error != null)
                {
                    continue;
                }
                // Timed out on the last attempt. Silent only hides the log line, and the callback
                // still gets RequestTimeout with w.error as its text, which is null unless the
                // request had failed.
                if (i == RetryCount - 1)
                {
                    if (connectingUI != null)
                    {
                        Destroy(connectingUI);
                    }
                    if (!data.Silent)
                    {
                        Adlogger.LogError("TimeOut URL: " + data.URL);
                    }
                    if (data.OnComplete != null)
                    {
                        data.OnComplete(new HttpPostResponseData(HttpStatusCode.RequestTimeout, w.error, data.OnComplete));
                    }
                    yield break;
                }
                else
                {
                    // Timed out on an earlier attempt; the abandoned WWW is replaced by a new one
                    // on the next pass.
                    Adlogger.LogError("TimeOut URL: " + data.URL);
                }
            }
        }

        /// <summary>
        /// Yields a null texture with a non-OK status on failure. If the URL contains neither
        /// ".png" nor ".jpg", a successful download never calls Response.
        /// </summary>
        public void DownloadTexture(string URL, Action<Texture2D, HttpStatusCode> Response)
        {
            StartCoroutine(DownloadingThing(URL, (t, f) => { Response((Texture2D)t, f); }, DownloadingThingType.Texture));
        }

        public void DownloadText(string URL, Action<string, HttpStatusCode> Response)
        {
            StartCoroutine(DownloadingThing(URL, (t, f) => { Response((string)t, f); }, DownloadingThingType.Text));
        }

        public void DownloadFile(string URL, Action<byte[], HttpStatusCode> Response)
        {
            StartCoroutine(DownloadingThing(URL, (t, f) => { Response((byte[])t, f); }, DownloadingThingType.File));
        }

        private enum DownloadingThingType { Texture, Text, File }

        /// <summary>
        /// Downloads with GET and the shared cookie. URLs containing '?' wait a random 0.1 to 0.45
        /// seconds before each attempt, because Range(2, 10) gives integers 2 to 9, which are
        /// divided by 20. Errors retry after one second, and the final failure reports BadRequest
        /// with null data.
        /// </summary>
        private IEnumerator DownloadingThing(string URL, Action<object, HttpStatusCode> Response,
            DownloadingThingType downloadType)
        {
            var Chachable = URL.Contains("?");
            bool isCachedFile = false;
            for (int i = 0; i < RetryCount; i++)
            {
                WWW w;

                if (Chachable)
                {
                    int RanTime = UnityEngine.Random.Range(2, 10);
                    yield return new WaitForSeconds((float)RanTime / 20);
                    string LocalFile = "";
                    if (!string.IsNullOrEmpty(LocalFile))
                    {
                        isCachedFile = true;
                        w = new WWW("File://" + LocalFile);
                    }
                    else
                    {
                        string url = URL;
                        Dictionary<string, string> headers = new Dictionary<string, string>();
                        headers.Add("Cookie", CookieString);
                        w = new WWW(url, null, headers);
                    }
                }
                else
                {
                    string url = URL;
                    Dictionary<string, string> headers = new Dictionary<string, string>();
                    headers.Add("Cookie", CookieString);
                    w = new WWW(url, null, headers);
                }
                StartTime = Time.unscaledTime;

                bool retryAfterError = false;
                while (true)
                {
                    // Yielding the WWW suspends the coroutine until the request finishes.
                    yield return w;
                    if (w.isDone)
                    {
                        if (Response == null)
                        {
                            continue;
                        }
                        if (string.IsNullOrEmpty(w.error))
                        {
                            if (w.responseHeaders.ContainsKey("SET-COOKIE"))
                            {
                                // As in SendRequest, only a Set-Cookie containing FC= replaces the
                                // stored cookie.
                                if (w.responseHeaders["SET-COOKIE"].Contains("FC="))
                                {
                                    CookieString = w.responseHeaders["SET-COOKIE"];
                                }
                                Adlogger.Log("SET-COOKIE received");
                            }
                            // Any successful body containing the literal "<html>" is reported as
                            // NotFound with null data, whatever the download type.
                            if (w.text.Contains("<html>"))
                            {
                                Response(null, HttpStatusCode.NotFound);
                            }
                            else
                            {
                                switch (downloadType)
                                {
                                    case DownloadingThingType.Texture:
                                        {
                                            if (URL.Contains(".png") || URL.Contains(".jpg"))
                                            {
                                                Response(w.texture, HttpStatusCode.OK);
                                            }
                                        }
                                        break;
                                    case DownloadingThingType.Text:
                                        Response(w.text, HttpStatusCode.OK);
                                        break;
                                    case DownloadingThingType.File:
                                        Response(w.bytes, HttpStatusCode.OK);
                                        break;
                                    default:
                                        throw new ArgumentOutOfRangeException("downloadType", downloadType, null);
                                }
                            }
                            yield break;
                        }
                        else
                        {
                            if (i == RetryCount - 1)
                            {
                                // Unlike SendRequest, there is no Silent flag here, so the final
                                // error is always reported.
                                Response(null, HttpStatusCode.BadRequest);
                                yield break;
                            }
                            yield return new WaitForSeconds(1);
                            retryAfterError = true;
                            break;
                        }
                    }
                    // A fixed 10-second limit, unlike SendRequest's per-request TimeOut.
                    if (Time.unscaledTime - StartTime > 10)
                    {
                        break;
                    }
                }
                // Set only by the error path, which has already waited one second; continue skips
                // the timeout log.
                if (retryAfterError)
                {
                    continue;
                }
                // The final timeout reports RequestTimeout with null data, after the log line.
                if (i == RetryCount - 1)
                {
                    Adlogger.LogError("TimeOut URL: " + URL);
                    if (Response != null)
                    {
                        Response(null, HttpStatusCode.RequestTimeout);
                    }
                    yield break;
                }
                else
                {
                    Adlogger.LogError("TimeOut URL: " + URL);
                }
            }
        }
    }

    /// <summary>
    /// Input to SendPostRequest. TimeOut is in milliseconds. Silent hides only the final BadRequest
    /// callback and the final timeout log, not the Forbidden or RequestTimeout callbacks.
    /// </summary>
    public class HttpPostRequestData
    {
        public string URL;

        public byte[] PostData;

        public OnHttpWebRequestComplete OnComplete;

        public bool Silent;

        public int TimeOut;

        public HttpPostRequestData(string url, byte[] postData, OnHttpWebRequestComplete OnCompleteMethod, bool silent, bool encrypt, int timeOut)
        {
            URL = url;
            // Every request URL is logged when the object is constructed.
            Adlogger.Log(url);
            PostData = postData;
            OnComplete = OnCompleteMethod;
            Silent = silent;
            TimeOut = timeOut;
        }

    }

    /// <summary>
    /// Passed to OnComplete. Response holds the body on OK and the WWW error text in every other
    /// case. OnComplete points back to the request's own callback.
    /// </summary>
    public class HttpPostResponseData
    {
        public HttpStatusCode StatusCode;
        public string Response;
        public OnHttpWebRequestComplete OnComplete;
        public HttpPostResponseData(HttpStatusCode statusCode, string response, OnHttpWebRequestComplete OnCompleteMethod,
            bool encrypted = false)
        {
            StatusCode = statusCode;
            Response = response;
            OnComplete = OnCompleteMethod;
        }
    }

}
