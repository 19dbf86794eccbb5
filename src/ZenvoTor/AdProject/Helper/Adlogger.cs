/*
 * Sends ad-project messages, warnings and errors through one shared ILogger that the static
 * constructor creates once, and tags each with "AdProject".
 */
using ZenvoTor.AdProject.Helper.Log;

namespace ZenvoTor.AdProject.Helper
{
	public static class Adlogger
	{
		const string TAG = "AdProject";

		static ILogger logger;

		static Adlogger(){
			logger = new Unity2017Logger ();
		}

		public static void Log (string log)
		{
			logger.Log (TAG, log);
		}

		public static void LogError (string log)
		{
			logger.LogError (TAG, log);
		}

		public static void LogWarning (string log)
		{
			logger.LogWarning (TAG, log);
		}
	}
}
