
/// <summary>
/// Callback signature taking one HttpPostResponseData, for use when a web request completes.
/// </summary>
public delegate void OnHttpWebRequestComplete (HttpPostResponseData data);
