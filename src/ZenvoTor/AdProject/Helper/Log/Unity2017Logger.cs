/*
 * Implements ILogger by passing each tag and message to Unity's default logger at the matching
 * level: plain log, warning or error.
 */
using UnityEngine;

namespace ZenvoTor.AdProject.Helper.Log{
	public class Unity2017Logger : ILogger {

		public void Log (string TAG, string log)
		{
			Debug.unityLogger.Log (TAG, log);
		}

		public void LogError (string TAG, string log)
		{
			Debug.unityLogger.LogError (TAG, log);
		}

		public void LogWarning (string TAG, string log)
		{
			Debug.unityLogger.LogWarning (TAG, log);
		}
	}
}
