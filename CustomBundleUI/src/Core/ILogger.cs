using System;

namespace CustomBundleUI.Core
{
	public interface ILogger
	{
		// error level
		void LogError (string msg);

		// normal level
		void LogStandard (string msg);

		// debug level
		void LogDebug (string msg);

		// verbose level
		void LogVerbose (string msg);
		
		// info level events
		void LogStandardEvent (string eventName, EventArgs args = null);

		// debug level events
		void LogDebugEvent (string eventName, EventArgs args = null);

		// verbose level events
		void LogVerboseEvent (string eventName, EventArgs args = null);
	}
}
