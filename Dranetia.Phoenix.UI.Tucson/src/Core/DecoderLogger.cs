using System;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Interfaces.Log;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Writes to the log with the decoder's address in front of each message, so the lines of
    /// several decoders can be told apart.
    /// </summary>
    public class DecoderLogger : ILogger
    {
        private readonly string _prefix;

        public DecoderLogger(string ip)
        {
            _prefix = $"[{ip}] ";
        }

        public void Debug(string message) => Log.Debug(_prefix + message);

        public void Info(string message) => Log.Info(_prefix + message);

        public void Warn(string message) => Log.Warn(_prefix + message);

        public void Error(string message) => Log.Error(_prefix + message);

        public void Exception(Exception exception) => Log.ErrorException(_prefix, exception);

        public void Exception(string message, Exception exception = null) => Log.ErrorException(_prefix + message, exception);
    }
}
