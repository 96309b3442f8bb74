using System;
using System.Diagnostics;
using System.ServiceProcess;
using System.Threading;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.Common.Services
{
    /// <summary><see cref="IServiceManager"/> over the Windows service control manager.</summary>
    public class WindowsServiceManager : IServiceManager
    {
        public bool CheckIsRunning(string serviceName, TimeSpan timeToStart)
        {
            try
            {
                using (var controller = new ServiceController(serviceName))
                {
                    if (controller.Status != ServiceControllerStatus.Running && timeToStart > TimeSpan.Zero)
                    {
                        controller.WaitForStatus(ServiceControllerStatus.Running, timeToStart);
                    }
                    return controller.Status == ServiceControllerStatus.Running;
                }
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is System.ServiceProcess.TimeoutException || ex is System.ComponentModel.Win32Exception)
            {
                Log.Debug($"Unable to check if service '{serviceName}' is running: {ex.Message}");
                return false;
            }
        }

        public bool Restart(string serviceName, TimeSpan timeout, TimeSpan delayBetweenStopAndStart)
        {
            try
            {
                using (var controller = new ServiceController(serviceName))
                {
                    Stopwatch watch = Stopwatch.StartNew();
                    if (controller.CanStop)
                    {
                        controller.Stop();
                        controller.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                    }
                    if (delayBetweenStopAndStart > TimeSpan.Zero)
                    {
                        Thread.Sleep(delayBetweenStopAndStart);
                    }
                    TimeSpan left = timeout - watch.Elapsed;
                    controller.Start();
                    controller.WaitForStatus(ServiceControllerStatus.Running, left > TimeSpan.Zero ? left : TimeSpan.Zero);
                    Log.Info($"{serviceName} restarted in {watch.Elapsed}.");
                    return true;
                }
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is System.ServiceProcess.TimeoutException || ex is System.ComponentModel.Win32Exception)
            {
                Log.Warn($"Restarting service '{serviceName}' failed", ex);
                return false;
            }
        }
    }
}
