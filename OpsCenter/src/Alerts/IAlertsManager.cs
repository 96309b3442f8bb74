using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Alerts.Models;
using Dranetia.Phoenix.UI.Util.Workspace;

namespace Dranetia.Phoenix.UI.Alerts
{
    /// <summary>
    /// Provides all functionality required to operate versatile alerts.
    /// </summary>
    public interface IAlertsManager
    {
        /// <summary>
        /// Raised when alerts have been processed.
        /// </summary>
        event EventHandler<AlertsProcessedEventArgs> AlertsProcessed;

        /// <summary>
        /// The current alerts.
        /// </summary>
        AlertList Alerts { get; }

        /// <summary>
        /// The view that displays the alerts.
        /// </summary>
        AlertsView AlertsView { get; }

        /// <summary>
        /// Acknowledge an alert.
        /// </summary>
        /// <param name="alert">Model to acknowledge</param>
        /// <returns>Returns true if the alert was successfully acknowledged, otherwise false</returns>
        Task<bool> Acknowledge(IAlert alert);

        /// <summary>
        /// Acknowledges all alerts.
        /// </summary>
        Task AcknowledgeAll();
        
        /// <summary>
        /// Dismisses an alert.
        /// </summary>
        /// <param name="alert">Model to dismiss</param>
        void Dismiss(IAlert alert);

        /// <summary>
        /// Dismisses all alerts.
        /// </summary>
        void DismissAll();

        /// <summary>
        /// Changes an alert's snooze to the specified time.
        /// </summary>
        /// <param name="alert">Alert to snooze</param>
        /// <param name="durationInSeconds">Amount of time to snooze in seconds</param>
        void Snooze(IAlert alert, int durationInSeconds);

        /// <summary>
        /// Suppress an alert.
        /// </summary>
        /// <param name="alert">Alert to suppress</param>
        /// <returns>Returns true if the alert was successfully suppressed, otherwise false</returns>
        Task<bool> Suppress(IAlert alert);

        /// <summary>
        /// Un-suppress an alert.
        /// </summary>
        /// <param name="alert">Alert to un-suppress</param>
        Task<bool> Unsuppress(IAlert alert);

        /// <summary>
        /// Launches the video associated with an alert.
        /// </summary>
        /// <param name="alert">Alert whose video to launch</param>
        Task<LaunchAssociatedVideoResult> LaunchAssociatedVideo(IAlert alert);

        /// <summary>
        /// Launches the event log.
        /// </summary>
        void LaunchEventLog();

        /// <summary>
        /// Indicates whether the event viewer plugin is available.
        /// </summary>
        bool IsEventViewerPluginAvailable();

        DataSourceAlertStatusModel GetAlertStatusByDataSourceID(string dataSourceID);

        IList<DataSourceAlertStatusModel> GetAllAlertStatuses();

        void OnSnoozeWakeup(IAlert alert);
    }
    
}
