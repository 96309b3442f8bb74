using System;

namespace Dranetia.Phoenix.Common.Logging
{
    /// <summary>Logging an exception from the exception itself.</summary>
    public static class ExceptionLogExtensions
    {
        /// <summary>Writes the exception to the log at debug level.</summary>
        public static void DebugException(this Exception exception) => Log.DebugException(exception);
    }
}
