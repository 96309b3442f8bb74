using System;

namespace Dranetia.Phoenix.Common.Services
{
    /// <summary>Checks and restarts the Windows services the programs rely on (the server, NTP, TightVNC).</summary>
    public interface IServiceManager
    {
        /// <summary>Whether the service runs, waiting up to the given time for it to reach Running.</summary>
        bool CheckIsRunning(string serviceName, TimeSpan timeToStart);

        /// <summary>Stops the service, waits the delay, starts it again; false when that fails or times out.</summary>
        bool Restart(string serviceName, TimeSpan timeout, TimeSpan delayBetweenStopAndStart);
    }
}
