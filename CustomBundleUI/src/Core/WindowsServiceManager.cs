/*
 * Checks and restarts a named Windows service through ServiceController, reporting problems to the
 * BundleModel log instead of throwing. Restart stops the service if it can, optionally pauses,
 * then starts it again within a single overall time budget.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Threading.Tasks;

namespace CustomBundleUI.Core
{
    public class WindowsServiceManager
    {
        private readonly BundleModel _model;

        private string ServiceName { get; set; }

        public bool IsServiceInstalled
        {
            // Compares with ==, so the name must match in exact case.
            get { return ServiceController.GetServices().FirstOrDefault(s => s.ServiceName == ServiceName) != null; }
        }

        public WindowsServiceManager(string serviceName, BundleModel model)
        {
            _model = model;
            ServiceName = serviceName;
        }

        public bool CheckIsRunning(TimeSpan timeoutToStart)
        {
            bool isRunning = false;

            try {
                using (var service = new ServiceController(ServiceName)) {
                    // Reads the current status once without waiting; for an absent service the
                    // exception is logged and the result is false.
                    isRunning = service.Status == ServiceControllerStatus.Running;
                }
            } catch (Exception ex) {
                _model.LogError($"Unable to check if serivce '{ServiceName}' is running, reason: {ex.Message}");
            }

            return isRunning;
        }

        public bool Restart(TimeSpan timeout)
        {
            // TimeSpan.MinValue serves as the no-delay marker checked before Task.Delay.
            return Restart(timeout, TimeSpan.MinValue);
        }

        public bool Restart(TimeSpan timeout, TimeSpan delayBetweenStopAndStart)
        {
            try {
                using (var service = new ServiceController(ServiceName)) {
                    var stopWatch = Stopwatch.StartNew();

                    int startTimeInMilliseconds = Environment.TickCount;
                    if (service.CanStop) {
                        service.Stop();
                        service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                    }

                    if (delayBetweenStopAndStart > TimeSpan.MinValue) {
                        Task.Delay(delayBetweenStopAndStart).Wait();
                    }
                        
                    int currentTimeInMilliseconds = Environment.TickCount;
                    // Subtracts the time spent stopping and pausing from the budget: a 10 s
                    // timeout with 3 s already spent leaves 7 s to reach Running.
                    timeout = TimeSpan.FromMilliseconds(timeout.TotalMilliseconds - (currentTimeInMilliseconds - startTimeInMilliseconds));

                    service.Start();
                    service.WaitForStatus(ServiceControllerStatus.Running, timeout);

                    stopWatch.Stop();
                    _model.LogDebug($"{ServiceName} restarted successfully in {stopWatch.Elapsed}.");

                    return true;
                }
            } catch (Exception ex) {
                // Any failure, including WaitForStatus timing out, is logged and reported as
                // false.
                _model.LogError($"Caught exception attempting to restart service '{ServiceName}', reason: {ex.Message}");
                return false;
            }
        }
    }
}
