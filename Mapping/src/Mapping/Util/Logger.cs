/*
 * Appends a timestamped line, plus the exception's message and stack trace when given, to a
 * temp-folder file named by date and run id; failures are ignored.
 */
using System;
using System.IO;

namespace Mapping.Util
{
	public static class Logger
	{
		/// <summary>
		/// Made once per run, so concurrent instances write to separate files.
		/// </summary>
		private static string instanceId = Guid.NewGuid().ToString("D");
		public static void Log(string message, Exception ex = null)
		{
			try
			{
				using (StreamWriter writer = new StreamWriter(string.Format("{0}{1}_{2}_{3}.log", Path.GetTempPath(), "Mapping", DateTime.Now.ToString("MM-dd-yyyy"), instanceId), true))
				{
					writer.Write(DateTime.Now.ToString("H:mm:ss:ffff"));
					writer.Write("-");
					writer.WriteLine(message);
					if (ex != null)
					{
						writer.WriteLine(ex.Message);
						writer.WriteLine(ex.StackTrace);
					}
				}
			}
			catch (Exception)
			{
				// app logger could not log a message
			}
		}
	}
}
