using System;

namespace Dranetia.Phoenix.Common.Logging
{
    /// <summary>An instance over <see cref="Log"/>, for classes that take their logger in the constructor.</summary>
    public class Logger : Dranetia.Phoenix.Interfaces.Log.ILogger
    {
        public void Debug(string message) => Log.Debug(message);

        public void Info(string message) => Log.Info(message);

        public void Warn(string message) => Log.Warn(message);

        public void Warn(string message, Exception ex) => Log.Warn(message, ex);

        public void Error(string message) => Log.Error(message);

        public void Error(string message, Exception ex) => Log.Error(message, ex);

        public void Exception(Exception exception) => Log.Error(exception);

        public void Exception(string message, Exception exception = null) => Log.Error(message, exception);
    }
}
