using System;
using System.Runtime.CompilerServices;
using Prism.Logging;

namespace Common.Logging
{
    /// <summary>
    /// The product's logger; the caller attributes fill in the call site. It is also Prism's logger.
    /// </summary>
    public interface ILogger : ILoggerFacade
    {
        void Log(string msg, [CallerFilePath] string path = "", [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0);

        void Log(Exception e, [CallerFilePath] string path = "", [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0);

        void Log(string msg, Exception e, [CallerFilePath] string path = "", [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0);

        /// <summary>
        /// Logs the exception, then throws it.
        /// </summary>
        void LogThenThrow(Exception e, [CallerFilePath] string path = "", [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0);
    }
}
