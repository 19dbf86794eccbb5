/*
 * Outcomes an ad provider reports after an attempt to show a video.
 */
namespace ZenvoTor.Advertisment
{
    public enum VideoAdResult
    {
        Completed,
        Skipped,
        Unavailable,
        NoInternet,
        Error
    }
}
