/*
 * Contract for loading and unloading monitors, registering for updates, and applying add, modify,
 * remove and cell changes that arrive keyed by system and monitor IDs. It also exposes the remote
 * and local monitor services and is told when the active tab changes.
 */
using Dranetia.Phoenix.Interfaces.Monitor;
using Dranetia.Phoenix.UI.Tab;
using System;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Monitors
{
    public interface IMonitorManager
    {
        /// <summary>
        /// Returns an IDisposable, so the registration can be ended by disposing it.
        /// </summary>
        IDisposable Register();
        Task LoadAsync();
        void CancelLoad();
        IRemoteMonitorService RemoteMonitorService { get; }
        ILocalMonitorService LocalMonitorService { get; }
        Task HandleModifyMonitorAsync(string systemId, string monitorId, string monitorName, string cellLayout, string newMonitorName, int? newMonitorNumber, int? oldMonitorNumber);
        /// <summary>
        /// Returns void, so callers cannot await it or observe its exceptions.
        /// </summary>
        void HandleRemoveMonitorAsync(string systemId, string monitorId);
        Task HandleAddMonitorAsync(string systemId, string monitorId, string monitorName);
        Task HandleModifyCellAsync(string systemId, string cellIndex, string monitorId, string monitorName, string newDataSourceId, string newSpeed, string newTime);
        void NotifyTabChanged(TabViewModel tabViewModel);
        Task UnloadAsync();
    }
}
