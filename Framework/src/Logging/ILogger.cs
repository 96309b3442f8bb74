/*
 * Logging contract whose caller-info defaults let the compiler fill in the calling file, member
 * and line for each message or exception.
 */
using System;
using System.Runtime.CompilerServices;

namespace Framework.Logging
{
    public interface ILogger
    {
        void Log(string msg, [CallerFilePath] string path = "", [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0);
        void Log(Exception e, [CallerFilePath] string path = "", [CallerMemberName] string memberName = "", [CallerLineNumber] int lineNumber = 0);
    }
}
