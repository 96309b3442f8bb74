using System;
using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets;
using Prism.Logging;

namespace Common.Logging
{
    /// <summary>
    /// ILogger over NLog: writes to {logsDirectoryPath}/{logFileName}.log, each line with its call site.
    /// </summary>
    public class NLogLogger : ILogger
    {
        private readonly NLog.Logger _logger;

        public NLogLogger(string logsDirectoryPath, string logFileName)
        {
            var config = LogManager.Configuration ?? new LoggingConfiguration();
            var target = new FileTarget(logFileName)
            {
                FileName = Path.Combine(logsDirectoryPath, logFileName + ".log"),
                Layout = "${longdate} ${level:uppercase=true} ${message}${onexception:${newline}${exception:format=tostring}}"
            };
            config.AddRule(LogLevel.Debug, LogLevel.Fatal, target, logFileName);
            LogManager.Configuration = config;
            _logger = LogManager.GetLogger(logFileName);
        }

        public void Log(string msg, string path = "", string memberName = "", int lineNumber = 0)
        {
            _logger.Info($"{Path.GetFileName(path)}:{lineNumber} {memberName} {msg}");
        }

        public void Log(Exception e, string path = "", string memberName = "", int lineNumber = 0)
        {
            _logger.Error(e, $"{Path.GetFileName(path)}:{lineNumber} {memberName}");
        }

        public void Log(string msg, Exception e, string path = "", string memberName = "", int lineNumber = 0)
        {
            _logger.Error(e, $"{Path.GetFileName(path)}:{lineNumber} {memberName} {msg}");
        }

        public void LogThenThrow(Exception e, string path = "", string memberName = "", int lineNumber = 0)
        {
            Log(e, path, memberName, lineNumber);
            throw e;
        }

        public void Log(string message, Category category, Priority priority)
        {
            var level = category == Category.Exception ? LogLevel.Error
                : category == Category.Warn ? LogLevel.Warn
                : category == Category.Debug ? LogLevel.Debug : LogLevel.Info;
            _logger.Log(level, $"[{priority}] {message}");
        }
    }
}
