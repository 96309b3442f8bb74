using System;

namespace Dranetia.Phoenix.Common.Services
{
    /// <summary>Looks after installed Windows services by name.</summary>
    public interface IServiceManager
    {
        /// <summary>
        /// True when the service runs; one that is starting is given up to <paramref name="timeToStart"/>
        /// (nothing when it is zero or less).
        /// </summary>
        bool CheckIsRunning(string serviceName, TimeSpan timeToStart);

        /// <summary>
        /// Stops the service if it runs, waits <paramref name="delayBetweenStopAndStart"/> (when above zero) and starts
        /// it, giving each step up to <paramref name="timeout"/>. True when it runs again.
        /// </summary>
        bool Restart(string serviceName, TimeSpan timeout, TimeSpan delayBetweenStopAndStart);
    }
}
