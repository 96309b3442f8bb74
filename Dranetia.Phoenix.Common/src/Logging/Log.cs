using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;

namespace Dranetia.Phoenix.Common.Logging
{
    /// <summary>
    /// The product's log. Every line goes to one file per program, under CommonAppData\Logs
    /// (<see cref="LogFilePath"/>), with the time, level, thread and text; an exception adds its full text.
    /// </summary>
    public static class Log
    {
        private static readonly object Sync = new object();
        private static StreamWriter _writer;
        private static bool _stopped;
        private static string _logFilePath;

        /// <summary>The lowest level that is written; Debug writes everything.</summary>
        public static LogLevel Level { get; set; } = LogLevel.Debug;

        /// <summary>
        /// The file the lines go to; by default &lt;CommonAppData&gt;/Logs/&lt;program name&gt;.log. Setting it
        /// closes the current file, and the next line opens the new one.
        /// </summary>
        public static string LogFilePath
        {
            get
            {
                if (_logFilePath == null)
                {
                    string name = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Name;
                    _logFilePath = Path.Combine(Constants.CommonDirectories.CommonAppDataFolder, "Logs", name + ".log");
                }
                return _logFilePath;
            }
            set
            {
                lock (Sync)
                {
                    CloseWriter();
                    _logFilePath = value;
                    _stopped = false;
                }
            }
        }

        public static void Debug(string message) => Write(LogLevel.Debug, message, null);
        public static void Debug(string message, Exception ex) => Write(LogLevel.Debug, message, ex);
        public static void Debug(string message, string callerPath, string callerMember, int callerLine) =>
            Write(LogLevel.Debug, $"{message} ({callerMember} in {System.IO.Path.GetFileName(callerPath)}:{callerLine})", null);
        public static void Info(string message) => Write(LogLevel.Info, message, null);
        public static void Info(string message, Exception ex) => Write(LogLevel.Info, message, ex);
        public static void Warn(string message) => Write(LogLevel.Warn, message, null);
        public static void Warn(string message, Exception ex) => Write(LogLevel.Warn, message, ex);
        public static void Error(string message) => Write(LogLevel.Error, message, null);
        public static void Error(string message, Exception ex) => Write(LogLevel.Error, message, ex);
        public static void Error(string message, Exception ex, string callerPath, string callerMember, int callerLine) =>
            Write(LogLevel.Error, $"{message} ({callerMember} in {System.IO.Path.GetFileName(callerPath)}:{callerLine})", ex);
        public static void Error(Exception ex) => Write(LogLevel.Error, null, ex);

        public static void DebugException(Exception ex) => Write(LogLevel.Debug, null, ex);
        public static void DebugException(string message, Exception ex) => Write(LogLevel.Debug, message, ex);
        public static void InfoException(Exception ex) => Write(LogLevel.Info, null, ex);
        public static void InfoException(string message, Exception ex) => Write(LogLevel.Info, message, ex);
        public static void WarnException(Exception ex) => Write(LogLevel.Warn, null, ex);
        public static void WarnException(string message, Exception ex) => Write(LogLevel.Warn, message, ex);

        public static void WarnException(Exception ex, string message) => Write(LogLevel.Warn, message, ex);
        public static void ErrorException(Exception ex) => Write(LogLevel.Error, null, ex);
        public static void ErrorException(string message, Exception ex) => Write(LogLevel.Error, message, ex);

        public static void DebugFormat(string format, params object[] args) => WriteFormat(LogLevel.Debug, format, args);
        public static void DebugFormat1(string format, object arg0) => WriteFormat(LogLevel.Debug, format, arg0);
        public static void DebugFormat2(string format, object arg0, object arg1) => WriteFormat(LogLevel.Debug, format, arg0, arg1);
        public static void DebugFormat3(string format, object arg0, object arg1, object arg2) => WriteFormat(LogLevel.Debug, format, arg0, arg1, arg2);
        public static void InfoFormat(string format, params object[] args) => WriteFormat(LogLevel.Info, format, args);
        public static void InfoFormat1(string format, object arg0) => WriteFormat(LogLevel.Info, format, arg0);
        public static void WarnFormat(string format, params object[] args) => WriteFormat(LogLevel.Warn, format, args);
        public static void WarnFormat1(string format, object arg0) => WriteFormat(LogLevel.Warn, format, arg0);
        public static void WarnFormat2(string format, object arg0, object arg1) => WriteFormat(LogLevel.Warn, format, arg0, arg1);
        public static void WarnFormat3(string format, object arg0, object arg1, object arg2) => WriteFormat(LogLevel.Warn, format, arg0, arg1, arg2);

        /// <summary>Flushes and closes the file at program exit; later lines are dropped.</summary>
        public static void Stop()
        {
            lock (Sync)
            {
                CloseWriter();
                _stopped = true;
            }
        }

        private static void WriteFormat(LogLevel level, string format, params object[] args)
        {
            if (level < Level)
            {
                return;
            }
            string message;
            try
            {
                message = string.Format(CultureInfo.InvariantCulture, format ?? string.Empty, args ?? new object[0]);
            }
            catch (FormatException)
            {
                message = format + " " + string.Join(", ", args ?? new object[0]);
            }
            // A trailing exception argument (DebugFormat2("...{0}", x, ex)) is logged in full too.
            Exception ex = args != null && args.Length > 0 ? args[args.Length - 1] as Exception : null;
            Write(level, message, ex);
        }

        private static void Write(LogLevel level, string message, Exception ex)
        {
            if (level < Level)
            {
                return;
            }
            var line = new StringBuilder();
            line.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture))
                .Append(" [").Append(Thread.CurrentThread.ManagedThreadId).Append("] ")
                .Append(level.ToString().ToUpperInvariant().PadRight(5)).Append(' ')
                .Append(message);
            if (ex != null)
            {
                line.Append(message == null ? string.Empty : " ").Append(ex);
            }
            lock (Sync)
            {
                if (_stopped)
                {
                    return;
                }
                try
                {
                    if (_writer == null)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));
                        _writer = new StreamWriter(new FileStream(LogFilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true };
                    }
                    _writer.WriteLine(line.ToString());
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    Trace.WriteLine(line.ToString());
                }
            }
        }

        private static void CloseWriter()
        {
            _writer?.Dispose();
            _writer = null;
        }

        // The forms with the caller's file, member and line, as the callers pass them.
        public static void Warn(string message, string callerPath, string callerMember, int callerLine) =>
            Write(LogLevel.Warn, $"{message} ({callerMember} in {Path.GetFileName(callerPath)}:{callerLine})", null);
        public static void WarnException(Exception ex, string callerPath, string callerMember, int callerLine) =>
            Write(LogLevel.Warn, $"({callerMember} in {Path.GetFileName(callerPath)}:{callerLine})", ex);
        public static void DebugException(Exception ex, string callerPath, string callerMember, int callerLine) =>
            Write(LogLevel.Debug, $"({callerMember} in {Path.GetFileName(callerPath)}:{callerLine})", ex);
        public static void Debug(string message, CallerDetails caller) => Write(LogLevel.Debug, $"{message} ({caller})", null);
        public static void Warn(string message, CallerDetails caller) => Write(LogLevel.Warn, $"{message} ({caller})", null);
        public static void WarnException(string message, Exception ex, CallerDetails caller) => Write(LogLevel.Warn, $"{message} ({caller})", ex);
        public static void DebugException(Exception ex, CallerDetails caller) => Write(LogLevel.Debug, $"({caller})", ex);
    }
}
