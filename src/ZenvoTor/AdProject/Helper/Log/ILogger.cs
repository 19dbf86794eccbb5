/*
 * Logging contract that takes a tag and a message at three severity levels.
 */
namespace ZenvoTor.AdProject.Helper.Log
{
    public interface ILogger
    {
        void Log(string TAG, string log);
        void LogError(string TAG, string log);
        void LogWarning(string TAG, string log);
    }
}
