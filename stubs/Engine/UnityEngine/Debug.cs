// Stand-in for UnityEngine.Debug: messages go to standard error; errors and exceptions are also kept for the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public interface ILogger
    {
        void Log(object message);
        void Log(string tag, object message);
        void LogError(string tag, object message);
        void LogWarning(string tag, object message);
        bool logEnabled { get; set; }
    }

    public static class Debug
    {
        internal static readonly List<string> Errors = new List<string>();
        internal static readonly List<string> Logs = new List<string>();
        internal static bool Verbose;

        public static ILogger unityLogger { get; } = new Logger();

        public static void Log(object message)
        {
            Logs.Add(message?.ToString());
            if (Verbose) Console.Error.WriteLine(message);
        }

        /// <summary>
        /// Stored and printed as an ordinary message.
        /// </summary>
        public static void LogWarning(object message) => Log(message);

        public static void LogError(object message)
        {
            Errors.Add(message?.ToString());
            if (Verbose) Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Errors.Add(exception?.ToString());
            Console.Error.WriteLine(exception);
        }

        private class Logger : ILogger
        {
            /// <summary>
            /// Only the calls through unityLogger check this; Debug.Log and the other static calls
            /// log regardless, unlike Unity, where they all obey it.
            /// </summary>
            public bool logEnabled { get; set; } = true;
            public void Log(object message) { if (logEnabled) Debug.Log(message); }
            public void Log(string tag, object message) { if (logEnabled) Debug.Log(tag + ": " + message); }
            public void LogError(string tag, object message) { if (logEnabled) Debug.LogError(tag + ": " + message); }
            public void LogWarning(string tag, object message) { if (logEnabled) Debug.LogWarning(tag + ": " + message); }
        }
    }
}
