using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Serenity;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Alerts
{
    /// <summary>
    /// Provides functionality for the Alerts notification view.
    /// </summary>
    public class AlertsIconViewModel : SeViewModelBase
    {
        /// <summary>
        /// Visibility of the footer icon depends on the operator's events permission, checked when
        /// the workspace manager or a tab window loads.
        /// </summary>
        private readonly IAlertsManager _alertsManager;
        private readonly ISecurityManager _securityManager;
        private bool _alertIconVisible;

        public AlertsIconViewModel(IAlertsManager alertsManager, ISecurityManager securityManager)
        {
            _alertsManager = alertsManager;
            _securityManager = securityManager;
            Messenger.Default.Register<GalaSoft.MvvmLight.Messaging.NotificationMessage>(this, NotificationMessageReceived);
            Messenger.Default.Register<TabWindowLoaded>(this, TabWindowLoadedMessageReceived);
        }

        /// <summary>
        /// Unregistering drops both messenger subscriptions; skipping it keeps this instance
        /// receiving messages.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            Messenger.Default.Unregister(this);
        }

        public IAlertsManager AlertsManager => _alertsManager;

        /// <summary>
        /// Indicates if the alert icon should be visible.
        /// Only an operator with the Event Receipt permission will
        /// have the alerts icon visible in the footer
        /// </summary>
        public bool IsAlertIconVisible
        {
            get { return _alertIconVisible; }
            set
            {
                if (_alertIconVisible != value)
                {
                    _alertIconVisible = value;
                    NotifyPropertyChanged(nameof(IsAlertIconVisible));
                }
            }
        }

        private void NotificationMessageReceived(GalaSoft.MvvmLight.Messaging.NotificationMessage notificationMessage)
        {
            if (notificationMessage == null)
            {
                return;
            }

            // Other notification texts are ignored here.
            if (notificationMessage.Notification == Constants.WorkspaceManagerLoadedMessage)
            {
                // A missing SerSystem counts as no permission, so the icon is hidden rather than
                // an exception thrown.
                if (_securityManager.SerSystem?.HasEventsPermission == true)
                {
                    IsAlertIconVisible = true;
                }
                else
                {
                    IsAlertIconVisible = false;
                }
            }
        }

        /// <summary>
        /// If the TabWindow receives a TabWindowLoaded message check if the operator
        /// has the Events Permission for real time events.  If they have the permission
        /// show the Alerts icon in the footer's system section, or if the
        /// operator doesn't have the Events Permission hide the alerts icon.
        /// </summary>
        /// <param name="obj">The TabWindow that has loaded</param>
        private void TabWindowLoadedMessageReceived(TabWindowLoaded obj)
        {
            // Same check as for the workspace-loaded notification; each loaded tab window
            // re-evaluates it, so the last message wins.
            if (_securityManager.SerSystem?.HasEventsPermission == true)
            {
                IsAlertIconVisible = true;
            }
            else
            {
                IsAlertIconVisible = false;
            }
        }
    }
}
