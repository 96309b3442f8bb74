using System;
using System.ServiceProcess;
using System.Threading;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.Common.Services
{
    /// <summary>
    /// <see cref="IServiceManager"/> over the Windows service control manager. A service that is missing or can't be
    /// reached counts as not running, and a restart of it fails.
    /// </summary>
    public class WindowsServiceManager : IServiceManager
    {
        public bool CheckIsRunning(string serviceName, TimeSpan timeToStart)
        {
            try
            {
                using (var controller = new ServiceController(serviceName))
                {
                    if (controller.Status == ServiceControllerStatus.StartPending && timeToStart > TimeSpan.Zero)
                    {
                        controller.WaitForStatus(ServiceControllerStatus.Running, timeToStart);
                    }
                    return controller.Status == ServiceControllerStatus.Running;
                }
            }
            catch (Exception e)
            {
                Log.Debug($"Could not query the service {serviceName}.", e);
                return false;
            }
        }

        public bool Restart(string serviceName, TimeSpan timeout, TimeSpan delayBetweenStopAndStart)
        {
            try
            {
                using (var controller = new ServiceController(serviceName))
                {
                    if (controller.Status != ServiceControllerStatus.Stopped)
                    {
                        if (controller.Status != ServiceControllerStatus.StopPending)
                        {
                            controller.Stop();
                        }
                        controller.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                    }

                    if (delayBetweenStopAndStart > TimeSpan.Zero)
                    {
                        Thread.Sleep(delayBetweenStopAndStart);
                    }

                    controller.Start();
                    controller.WaitForStatus(ServiceControllerStatus.Running, timeout);
                    Log.Info($"Service {serviceName} restarted.");
                    return true;
                }
            }
            catch (Exception e)
            {
                Log.Warn($"Could not restart the service {serviceName}.", e);
                return false;
            }
        }
    }
}
