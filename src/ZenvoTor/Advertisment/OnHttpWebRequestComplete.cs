/*
 * Callback type that receives the response data of a finished HTTP request.
 */
namespace ZenvoTor.Advertisment
{
    public delegate void OnHttpWebRequestComplete(HttpPostResponseData data);
}
