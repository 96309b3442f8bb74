using System;
using Dranetia.Phoenix.Interfaces.Log;

namespace Dranetia.Phoenix.Common.Logging
{
    /// <summary>
    /// The <see cref="ILogger"/> that writes to the product's <see cref="Log"/>, for classes that take their logger
    /// as a dependency.
    /// </summary>
    public class Logger : ILogger
    {
        public void Debug(string message) => Log.Debug(message);

        public void Info(string message) => Log.Info(message);

        public void Warn(string message) => Log.Warn(message);

        public void Error(string message) => Log.Error(message);

        public void Exception(Exception exception) => Log.Error(exception);

        public void Exception(string message, Exception exception = null) => Log.Error(message, exception);
    }
}
