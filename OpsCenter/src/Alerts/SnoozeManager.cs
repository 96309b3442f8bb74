/*
 * Keeps one timer per alert key, marking the alert snoozed while its timer runs. When the timer
 * fires, or the alert becomes acknowledged or is removed, it clears the flag and notifies the
 * alerts manager. Wakeup routes its work through the dispatcher, so timer disposal, the alert
 * lookup and the flag reset run on the dispatcher's thread. An alert counts as snoozed here
 * exactly when its key has an entry in _timers, which Contains and AlertUpdated rely on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.UI.Alerts
{
    public class SnoozeManager
    {
        #region private member variables

        private readonly IAlertsManager _alertsManager;
        private readonly System.Reactive.Concurrency.IScheduler _scheduler;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Holds at most one timer per key, because Snooze clears any existing entry before calling
        /// Add, which would otherwise throw on a duplicate key.
        /// </summary>
        private readonly Dictionary<object, KeyedTimer> _timers = new Dictionary<object, KeyedTimer>();

        #endregion

        #region constructor

        public SnoozeManager(IAlertsManager alertsManager, ISchedulerFactory schedulerFactory, IDispatcher dispatcher)
        {
            _alertsManager = alertsManager;
            _scheduler = schedulerFactory.GetUIScheduler();
            _dispatcher = dispatcher;            
        }

        #endregion

        #region public methods

        public void Snooze(IAlert alert, int durationInSeconds)
        {
            object key = alert.GetKey();
            // Re-snoozing an alert replaces its timer, so the wake-up time is measured from the
            // latest call.
            ClearTimer(key);
            KeyedTimer keyTimer = new KeyedTimer(key, _scheduler);
            _timers.Add(key, keyTimer);
            // For example, 300 seconds schedules the wake-up five minutes from now on the UI
            // scheduler.
            keyTimer.Interval = TimeSpan.FromSeconds(durationInSeconds);
            keyTimer.Elapsed += wakeupTimer_Elapsed;
            keyTimer.Start();
            alert.IsSnoozed = true;
            Log.DebugFormat("Event ({0}) snoozed until {1}.", key, ((DateTime.UtcNow + keyTimer.Interval).ToLocalTime()));
        }

        private void ClearTimer(object key)
        {
            if (_timers.ContainsKey(key))
            {
                _timers[key].Dispose();
                _timers.Remove(key);
            }
        }

        private void wakeupTimer_Elapsed(object sender, EventArgs e)
        {
            KeyedTimer t = sender as KeyedTimer;            
            Wakeup(t.Key);
        }

        private void Wakeup(object key)
        {
            _dispatcher.Dispatch(() =>
            {
                // The timer is removed even when the alert is gone, so Contains returns false
                // afterwards in both cases.
                ClearTimer(key);

                // If no alert matches the key, only the timer is cleared and OnSnoozeWakeup is not
                // called.
                IAlert alert = _alertsManager.Alerts.Find(key.AsString());
                if (alert != null)
                {
                    alert.IsSnoozed = false;
                    _alertsManager.OnSnoozeWakeup(alert);
                    Log.DebugFormat("Event ({0}) woke up.", key);
                }
                else
                {
                    Log.DebugFormat("Event ({0}) snooze timer cleared.", key);
                }
            });
        }

        /// <summary>
        /// Clears all timers.
        /// </summary>
        public void Clear()
        {
            // The keys are copied first because ClearTimer removes entries while the loop runs.
            foreach (var key in _timers.Keys.ToList())
            {
                ClearTimer(key);
            }
        }

        public void AlertUpdated(IAlert alert)
        {
            object key = alert.GetKey();

            if (_timers.ContainsKey(key))
            {
                string ackState = alert.AckState;
                // Any of these three states ends the snooze early through the same dispatched
                // wake-up path.
                if(ackState == "acked" || ackState == "auto_acked" || ackState == "no_ack_needed")
                {
                    // If the alert state has changed to acknowledged, then clear the timer.
                    Wakeup(key);
                }
                else if (!alert.IsSnoozed)
                {
                    // Restores the flag if an update cleared it while the timer is still pending.
                    alert.IsSnoozed = true;
                }
            }
        }

        public void AlertRemoved(object key)
        {
            // Dispatched like a timed wake-up; the manager is notified only if the key still finds
            // an alert.
            Wakeup(key);
        }

        public bool Contains(IAlert alert)
        {
            object key = alert.GetKey();
            return _timers.ContainsKey(key);
        }

        #endregion
    }
}
