/*
 * Tells AlertsProcessed subscribers whether an alert's snooze state changed, which is what makes
 * AlertsViewModel refresh its filtered list.
 */
using System;

namespace Dranetia.Phoenix.UI.Alerts
{
    public class AlertsProcessedEventArgs: EventArgs
    {
        public bool WasAlertSnoozeChanged { get; private set; }

        public AlertsProcessedEventArgs(bool wasAlertSnoozeChanged = false)
        {
            WasAlertSnoozeChanged = wasAlertSnoozeChanged;
        }
    }
}
