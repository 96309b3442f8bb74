/*
 * Makes NLogLogger usable as a Framework.Logging.ILogger, passing the log directory and file name
 * to its base.
 */
using Common.Logging;
using Common.Schedulers;

namespace VxMap.UI.Infrastructure
{
    class Logger : NLogLogger, Framework.Logging.ILogger
    {
        public Logger(string logsDirectoryPath, string logFileName) : base(logsDirectoryPath, logFileName)
        {
        }
    }
}
