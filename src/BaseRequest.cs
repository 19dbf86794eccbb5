using System.Net;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// One call to the game server: SubmitRequest posts to the base URL of ServerConfig plus url, and
/// Promise is always resolved with a T; when no answer could be read, its status is empty, so
/// Successful is false, and message holds the transport error.
/// </summary>
public abstract class BaseRequest<T> where T : ServerResponse, new()
{
    protected ResponsePromise<T> Promise = new ResponsePromise<T>();

    public abstract ResponsePromise<T> SendRequest();

    protected void SubmitRequest(string url)
    {
        SubmitRequest(url, null);
    }

    protected void SubmitRequest(string url, string postData)
    {
        SubmitRequest(url, postData, 0, null);
    }

    protected void SubmitRequest(string url, string postData, int timeOut, string cookie)
    {
        string baseURL = Resources.Load<GameServerInfo>("ServerConfig/ServerConfig").GetBaseURL();
        var data = new HttpPostRequestData(baseURL + url, postData, OnComplete, timeOut);
        data.Cookie = cookie;
        HttpWebRequestSender.Instance.SendPostRequest(data);
    }

    private void OnComplete(HttpPostResponseData data)
    {
        T response = null;
        if (data.StatusCode == HttpStatusCode.OK)
        {
            try
            {
                response = JsonConvert.DeserializeObject<T>(data.Response);
            }
            catch (JsonException e)
            {
                Debug.LogException(e);
            }
        }

        if (response == null)
        {
            response = new T { message = data.Response };
        }
        else
        {
            if (response.userInfo != null)
            {
                ServerTimeAgent.Instance.SetServerTime(response.userInfo.serverTime);
            }
            // A refusal from the server is shown with its message, and the box is handed to the
            // caller, which may wait for it to be dismissed.
            if (!response.Successful && !string.IsNullOrEmpty(response.message))
            {
                response.messageBox = MessageBox.Show(response.message);
            }
        }
        Promise.Resolve(response);
    }
}
