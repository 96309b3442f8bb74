using System;
using System.Timers;

namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>
    /// Delays an action: each <see cref="Execute"/> replaces the pending action, and the last one runs once the
    /// delay has passed. Without throttle mode every call restarts the delay (debounce); in throttle mode the first
    /// call's deadline stands. With dispatchOnUiThread the action runs on the application's UI thread.
    /// </summary>
    public class ActionDelayer : IActionDelayer
    {
        private readonly TimeSpan _delay;
        private readonly bool _throttleMode;
        private readonly bool _dispatchOnUiThread;
        private readonly object _actionLock = new object();
        private Action _action;
        private Timer _delayTimer;

        public ActionDelayer(TimeSpan delay, bool throttleMode = false, bool dispatchOnUiThread = true)
        {
            _delay = delay;
            _throttleMode = throttleMode;
            _dispatchOnUiThread = dispatchOnUiThread;
        }

        public void Execute(Action action)
        {
            lock (_actionLock)
            {
                if (!_throttleMode)
                {
                    _delayTimer?.Stop();
                }
                _action = action;
                if (_action == null)
                {
                    ClearDelayTimer();
                    return;
                }
                if (_delayTimer == null)
                {
                    _delayTimer = new Timer(Math.Max(1, _delay.TotalMilliseconds)) { AutoReset = false };
                    _delayTimer.Elapsed += DelayTimer_Elapsed;
                }
                if (!_delayTimer.Enabled)
                {
                    _delayTimer.Start();
                }
            }
        }

        public void Stop()
        {
            lock (_actionLock)
            {
                ClearDelayTimer();
                _action = null;
            }
        }

        public void Dispose() => Stop();

        private void ClearDelayTimer()
        {
            if (_delayTimer != null)
            {
                _delayTimer.Stop();
                _delayTimer.Elapsed -= DelayTimer_Elapsed;
                _delayTimer.Dispose();
                _delayTimer = null;
            }
        }

        private void DelayTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Action actionToInvoke;
            lock (_actionLock)
            {
                if (!ReferenceEquals(sender, _delayTimer))
                {
                    return;
                }
                ClearDelayTimer();
                actionToInvoke = _action;
                _action = null;
            }
            if (actionToInvoke == null)
            {
                return;
            }
            if (_dispatchOnUiThread)
            {
                DispatchHelper.DispatchIfNeeded(actionToInvoke);
            }
            else
            {
                actionToInvoke();
            }
        }
    }
}
