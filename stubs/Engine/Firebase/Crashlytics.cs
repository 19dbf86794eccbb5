// Stand-in for Firebase Crashlytics: a logged exception goes to the engine's error log.
using System;

namespace Firebase.Crashlytics
{
    public static class Crashlytics
    {
        public static void LogException(Exception exception) => UnityEngine.Debug.LogException(exception);
    }
}
