// Stand-in for Topshelf's HostFactory (Topshelf is not served): builds the host from the configurator and runs the
// service in the console until Enter or Ctrl+C. It installs no Windows service.
using System;
using System.Threading;

namespace Topshelf
{
    public enum TopshelfExitCode
    {
        Ok = 0,
        ServiceControlRequestFailed = 1,
        StartServiceFailed = 2,
        StopServiceFailed = 3
    }

    public static class HostFactory
    {
        public static TopshelfExitCode Run(Action<HostConfigurator> configure)
        {
            var configurator = new HostConfigurator();
            configure(configurator);
            if (configurator.ServiceControl == null)
            {
                throw new InvalidOperationException("No service was configured.");
            }

            using (var stopped = new ManualResetEvent(false))
            {
                ConsoleCancelEventHandler onCancel = (sender, e) => { e.Cancel = true; stopped.Set(); };
                Console.CancelKeyPress += onCancel;
                // End of input (no console) doesn't stop the service; only a line does.
                new Thread(() => { if (Console.ReadLine() != null) stopped.Set(); }) { IsBackground = true }.Start();
                try
                {
                    return Run(configurator, stopped);
                }
                finally
                {
                    Console.CancelKeyPress -= onCancel;
                }
            }
        }

        /// <summary>Starts the service, waits until <paramref name="stopRequested"/> is set, then stops it.</summary>
        public static TopshelfExitCode Run(HostConfigurator configurator, WaitHandle stopRequested)
        {
            var service = configurator.ServiceControl;
            Console.WriteLine($"{configurator.DisplayName ?? configurator.ServiceName}: starting in the console.");
            try
            {
                service.Start();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"The service failed to start: {e}");
                return TopshelfExitCode.StartServiceFailed;
            }

            Console.WriteLine("Started. Press Enter or Ctrl+C to stop.");
            if (stopRequested == null)
            {
                return TopshelfExitCode.Ok;
            }
            stopRequested.WaitOne();

            try
            {
                service.Stop();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"The service failed to stop: {e}");
                return TopshelfExitCode.StopServiceFailed;
            }
            Console.WriteLine("Stopped.");
            return TopshelfExitCode.Ok;
        }
    }
}
