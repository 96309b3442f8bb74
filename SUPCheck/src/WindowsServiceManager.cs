/*
 * Queries and restarts one Windows service by name through ServiceController. CheckIsRunning reads
 * the service status once. Restart stops the service, optionally pauses, and starts it again
 * within one shared time budget. Both catch every exception, log it and report failure as false.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Threading.Tasks;
using Shared;

namespace SUPCheck
{
    public class WindowsServiceManager
    {
        private readonly Logger _logger;

        public WindowsServiceManager(string serviceName, Logger logger)
        {
            _logger = logger;
            ServiceName = serviceName;
        }

        public string ServiceName { get; set; }

        //Used to check if the service is installed in this machine or not!
        public bool IsServiceInstalled =>
            ServiceController.GetServices().FirstOrDefault(s => s.ServiceName == ServiceName) != null;

        /// <summary>
        /// Reads the current status once without waiting. Any failure, such as a service name that
        /// does not exist, is logged and reported as not running.
        /// </summary>
        public bool CheckIsRunning(TimeSpan timeoutToStart)
        {
            bool isRunning = false;

            try
            {
                using (ServiceController controller = new ServiceController(ServiceName))
                {
                    isRunning = controller.Status == ServiceControllerStatus.Running;
                }
            }
            catch (Exception ex)
            {
                _logger.Log($"Unable to check if service '{ServiceName}' is running, reason: {ex.Message}");
            }

            return isRunning;
        }

        //Used to restart the service
        public bool Restart(TimeSpan timeout)
        {
            // TimeSpan.MinValue means no pause, because the check below requires the delay to be
            // strictly greater.
            return Restart(timeout, TimeSpan.MinValue);
        }

        //Used to restart the service
        public bool Restart(TimeSpan timeout, TimeSpan delayBetweenStopAndStart)
        {
            try
            {
                using (ServiceController controller = new ServiceController(ServiceName))
                {
                    Stopwatch stopwatch = Stopwatch.StartNew();
                    int startTimeMs = Environment.TickCount;

                    // A service that cannot be stopped, such as one already stopped, goes straight
                    // to the start step.
                    if (controller.CanStop)
                    {
                        controller.Stop();
                        controller.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                    }

                    if (delayBetweenStopAndStart > TimeSpan.MinValue)
                    {
                        Task.Delay(delayBetweenStopAndStart).Wait();
                    }

                    int afterStopMs = Environment.TickCount;
                    // The start wait gets whatever is left of the overall timeout after the stop
                    // and the pause. For example, with 60 s total, a 5 s stop and a 10 s pause,
                    // Start waits up to 45 s.
                    timeout = TimeSpan.FromMilliseconds(
                        timeout.TotalMilliseconds -
                        (afterStopMs - startTimeMs)); // Deduct stop duration from total operation duration

                    controller.Start();
                    controller.WaitForStatus(ServiceControllerStatus.Running, timeout);
                    stopwatch.Stop();

                    _logger.Log($"{ServiceName} restarted successfully in {stopwatch.Elapsed}.");
                    return true;
                }
            }
            catch (Exception ex)
            {
                // A wait that runs out throws a timeout exception, which lands here like any other
                // error and yields false.
                _logger.Log($"Caught exception attempting to restart service '{ServiceName}', reason: {ex.Message}");
                return false;
            }
        }
    }
}
