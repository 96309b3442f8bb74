using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.Common.Instrumentation
{
    /// <summary>
    /// Writes to the log, once every <see cref="Interval"/>, how much memory and processor time the watched
    /// processes use, so that a leak or a runaway process shows in the service's log.
    /// </summary>
    public class ResourceUsageMonitor : IDisposable
    {
        private Timer _timer;
        private string[] _processNames = new string[0];

        public TimeSpan Interval { get; set; } = TimeSpan.FromMinutes(5);

        /// <summary>Starts watching the processes with these names (without ".exe"); replaces any earlier list.</summary>
        public void MonitorProcess(params string[] processNames)
        {
            _processNames = processNames ?? new string[0];
            _timer?.Dispose();
            _timer = new Timer(_ => LogUsage(), null, TimeSpan.Zero, Interval);
        }

        /// <summary>One line for each running process of the watched names.</summary>
        public void LogUsage()
        {
            foreach (string name in _processNames)
            {
                Process[] processes = Process.GetProcessesByName(name);
                foreach (Process process in processes)
                {
                    try
                    {
                        Log.Info($"Resource usage of {name} ({process.Id}): working set {process.WorkingSet64 / (1024 * 1024)} MB, " +
                                 $"private {process.PrivateMemorySize64 / (1024 * 1024)} MB, processor time {process.TotalProcessorTime}, " +
                                 $"handles {process.HandleCount}, threads {process.Threads.Count}");
                    }
                    catch (Exception ex) when (ex is InvalidOperationException || ex is System.ComponentModel.Win32Exception || ex is NotSupportedException)
                    {
                        Log.Debug($"Resource usage of {name} could not be read: {ex.Message}");
                    }
                    finally
                    {
                        process.Dispose();
                    }
                }
            }
        }

        public void Dispose()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}
