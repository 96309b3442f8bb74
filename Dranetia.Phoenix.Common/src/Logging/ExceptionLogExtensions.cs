using System;

namespace Dranetia.Phoenix.Common.Logging
{
    public static class ExceptionLogExtensions
    {
        /// <summary>Logs the exception at debug level.</summary>
        public static void DebugException(this Exception exception) => Log.DebugException(exception);
    }
}
