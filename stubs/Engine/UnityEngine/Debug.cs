// Stand-in for UnityEngine.Debug: messages go to standard error; errors and exceptions are also kept for the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public interface ILogger
    {
        void Log(object message);
        void Log(string tag, object message);
        void LogError(string tag, object message);
        void LogWarning(string tag, object message);
        void LogException(Exception exception);
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        internal static readonly List<string> Errors = new List<string>();
        internal static readonly List<string> Logs = new List<string>();
        internal static bool Verbose;

        public static ILogger unityLogger { get; } = new Logger();
        public static ILogger logger => unityLogger;
        public static bool isDebugBuild => false;

        public static void Log(object message)
        {
            Logs.Add(message?.ToString());
            if (Verbose) Console.Error.WriteLine(message);
        }

        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Log(message);
        public static void LogWarning(object message, Object context) => Log(message);
        public static void LogWarningFormat(string format, params object[] args) => Log(string.Format(format, args));

        public static void LogError(object message)
        {
            Errors.Add(message?.ToString());
            if (Verbose) Console.Error.WriteLine("Error: " + message);
        }

        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));

        public static void LogException(Exception exception)
        {
            Errors.Add(exception?.ToString());
            Console.Error.WriteLine(exception);
        }

        public static void LogException(Exception exception, Object context) => LogException(exception);
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
        public static void Break() { }

        private class Logger : ILogger
        {
            public bool logEnabled { get; set; } = true;
            public void Log(object message) { if (logEnabled) Debug.Log(message); }
            public void Log(string tag, object message) { if (logEnabled) Debug.Log(tag + ": " + message); }
            public void LogError(string tag, object message) { if (logEnabled) Debug.LogError(tag + ": " + message); }
            public void LogWarning(string tag, object message) { if (logEnabled) Debug.LogWarning(tag + ": " + message); }
            public void LogException(Exception exception) => Debug.LogException(exception);
        }
    }
}
