using System;
using System.Diagnostics;
using System.Threading;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;

namespace Dranetia.Phoenix.Common.Instrumentation
{
    /// <summary>
    /// Writes the memory and handle use of the named processes to the log at a fixed interval (every running
    /// instance of each name), so a leak in one of them can be traced afterwards. Dispose ends the watch.
    /// </summary>
    public class ResourceUsageMonitor : IDisposable
    {
        public static readonly TimeSpan DefaultInterval = TimeSpan.FromMinutes(5);

        private readonly ActionScheduler _actionScheduler;
        private IDisposable _watch;
        private string[] _processNames = new string[0];

        public ResourceUsageMonitor()
            : this(new ActionScheduler(new NewBackgroundThreadScheduler("ResourceUsageMonitor"), DefaultInterval))
        {
        }

        public ResourceUsageMonitor(ActionScheduler actionScheduler)
        {
            _actionScheduler = actionScheduler;
        }

        /// <summary>Starts watching these process names (replacing any earlier list) and logs them once now.</summary>
        public void MonitorProcess(params string[] processNames)
        {
            Interlocked.Exchange(ref _processNames, processNames ?? new string[0]);
            if (_watch == null)
            {
                _watch = _actionScheduler.SchedulePeriodic(LogUsage);
            }
            LogUsage();
        }

        public void LogUsage()
        {
            foreach (var name in _processNames)
            {
                Process[] processes;
                try
                {
                    processes = Process.GetProcessesByName(name);
                }
                catch (Exception e)
                {
                    Log.Debug($"Cannot list the processes named {name}.", e);
                    continue;
                }

                foreach (var process in processes)
                {
                    using (process)
                    {
                        try
                        {
                            process.Refresh();
                            Log.Info($"Resource usage of {name} ({process.Id}): working set {process.WorkingSet64 / 1024} KB, " +
                                     $"private {process.PrivateMemorySize64 / 1024} KB, handles {process.HandleCount}, threads {process.Threads.Count}.");
                        }
                        catch (Exception e)
                        {
                            // The process may have ended since it was listed.
                            Log.Debug($"Cannot read the resource usage of {name}.", e);
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            Interlocked.Exchange(ref _watch, null)?.Dispose();
        }
    }
}
