/*
 * Reads and writes whole text files without throwing on common failures: writes retry on
 * IOException and then give up with a log entry, and reads return null when the file is missing or
 * cannot be read.
 */
using Dranetia.Phoenix.Common.Logging;
using System;
using System.IO;

namespace Dranetia.Phoenix.UI.Util
{
    public static class DataFileHelper
    {
        #region Methods
        public static void WriteDataToFile(string data, string filePath)
        {
            var attempts = 3;
            var numAttemts = 0;
            while (true)
            {
                try
                {
                    File.WriteAllText(filePath, data);
                    break;
                }
                catch (IOException e)
                {
                    ++numAttemts;
                    // The third IOException ends the loop with only a debug log, so callers cannot
                    // tell a failed write from a successful one; exception types other than
                    // IOException propagate.
                    if (numAttemts >= attempts)
                    {
                        Log.DebugException(e);
                        break;
                    }
                }
            }
        }

        public static String ReadDataFromFile(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }

            try
            {
                return File.ReadAllText(filePath);
            }
            catch (Exception e)
            {
                Log.DebugException(e);
                return null;
            }
        }
        #endregion
    }
}
