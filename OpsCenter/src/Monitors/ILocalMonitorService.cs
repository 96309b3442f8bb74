/*
 * Looks up local monitors by monitor number, returning tab containers, tabs, configs and screen
 * rectangles. It also applies changes to cells and monitors, validates the local monitor
 * configuration and publishes layout updates for a tab.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Monitors
{
    /// <summary>
    /// 
    /// This is the main service for handling local monitors and related commands to a local monitor.
    /// 
    /// </summary>
    public interface ILocalMonitorService
    {
        Task<List<string>> GetMonitorIdsAsync();

        Task<bool> ValidateLocalMonitorConfiguration();

        /// <summary>
        /// Cell changes arrive as strings, with an optional forceAcceptance flag; the monitor is
        /// given by id, number and name.
        /// </summary>
        Task HandleModifyCellAsync(string deviceId,
            string cellIndex,
            string monitorId,
            int? monitorNumber,
            string monitorName,
            string newDataSourceId,
            string newSpeed,
            string newTime,
            bool forceAcceptance = false);
            
        Task TryUpdateMonitorAsync(ISerMonitor serMonitor,
            string cellLayout,
            int? newMonitorNumber,
            string newMonitorName,
            int? oldMonitorNumber);
            
        TabContainerViewModelBase GetTabContainerViewModelForMonitorNumber(int? monitorNumber);

        TabViewModelBase GetTabViewModelForMonitorNumber(int? monitorNumber);

        Task PublishSerMonitorLayoutUpdate(TabViewModelBase tabViewModelBase);

        MonitorConfig GetMonitorConfigForMonitorNumber(int? monitorNumber);

        System.Windows.Rect GetRectForMonitorNumber(int? monitorNumber);

        /// <summary>
        /// Monitor numbers are nullable throughout, so callers may pass null to each lookup.
        /// </summary>
        bool IsLocalMonitor(int? monitorNumber);
    }
}
