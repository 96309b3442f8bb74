using System;
using System.Diagnostics;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;

namespace Dranetia.Phoenix.Common.Windows
{
    /// <summary>
    /// Keeps one program running: starts it, checks it at the action scheduler's interval and starts it again
    /// whenever it has ended, until monitoring is stopped, which also closes the program.
    /// </summary>
    public class ProcessMonitor : IDisposable
    {
        private static readonly TimeSpan CloseTimeout = TimeSpan.FromSeconds(10);

        private readonly ActionScheduler _actionScheduler;
        private readonly object _sync = new object();
        private ProcessStartInfo _startInfo;
        private Process _process;
        private bool _watching;

        public ProcessMonitor(ActionScheduler actionScheduler)
        {
            _actionScheduler = actionScheduler;
        }

        public bool IsMonitoring
        {
            get { lock (_sync) { return _watching; } }
        }

        /// <summary>The monitored program's process id, or null when it isn't running.</summary>
        public int? ProcessId
        {
            get { lock (_sync) { return _process != null && !_process.HasExited ? _process.Id : (int?)null; } }
        }

        /// <summary>Starts the program and begins watching it; false when it can't be started.</summary>
        public bool StartMonitoring(ProcessStartInfo startInfo)
        {
            lock (_sync)
            {
                StopMonitoring();
                _startInfo = startInfo;
                if (!StartProcess())
                {
                    return false;
                }
                _watching = true;
                _actionScheduler.Start(CheckProcess);
                return true;
            }
        }

        public void StopMonitoring()
        {
            lock (_sync)
            {
                _actionScheduler.Stop();
                _watching = false;
                if (_process == null)
                {
                    return;
                }
                try
                {
                    if (!_process.HasExited)
                    {
                        Log.Info($"Closing {_startInfo.FileName} ({_process.Id}).");
                        if (!_process.CloseMainWindow() || !_process.WaitForExit((int)CloseTimeout.TotalMilliseconds))
                        {
                            _process.Kill();
                            _process.WaitForExit((int)CloseTimeout.TotalMilliseconds);
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Warn($"Could not close {_startInfo.FileName}.", e);
                }
                finally
                {
                    _process.Dispose();
                    _process = null;
                }
            }
        }

        /// <summary>Starts the program again if it has ended; called at each interval.</summary>
        public void CheckProcess()
        {
            lock (_sync)
            {
                if (!_watching || (_process != null && !_process.HasExited))
                {
                    return;
                }
                Log.Warn($"{_startInfo.FileName} has ended; starting it again.");
                StartProcess();
            }
        }

        private bool StartProcess()
        {
            _process?.Dispose();
            try
            {
                _process = Process.Start(_startInfo);
                Log.Info($"Started {_startInfo.FileName} ({_process?.Id}).");
                return _process != null;
            }
            catch (Exception e)
            {
                _process = null;
                Log.Error($"Could not start {_startInfo.FileName}.", e);
                return false;
            }
        }

        public void Dispose()
        {
            StopMonitoring();
        }
    }
}
