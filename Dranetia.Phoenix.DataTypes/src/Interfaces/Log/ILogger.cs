using System;

namespace Dranetia.Phoenix.Interfaces.Log
{
    /// <summary>A log that components are handed (the client registers its own logger for it).</summary>
    public interface ILogger
    {
        void Debug(string message);

        void Info(string message);

        void Warn(string message);

        void Error(string message);

        void Exception(Exception exception);

        void Exception(string message, Exception exception = null);
    }
}
