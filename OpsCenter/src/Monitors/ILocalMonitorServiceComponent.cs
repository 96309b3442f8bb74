/*
 * Contract for the local monitor side: it maps optional monitor numbers to tab view models, tab
 * containers and monitor configs, and publishes or accepts layout changes. Initialize is handed an
 * AutoResetEvent and a timeout, so the wait handle can be shared with other code.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Enums;

namespace Dranetia.Phoenix.UI.Monitors
{
    public interface ILocalMonitorServiceComponent
    {
        void Initialize(AutoResetEvent oneAtATime, TimeSpan lockTimeout);

        /// <summary>
        /// Both monitor numbers are nullable, so a call may carry either number without the other.
        /// </summary>
        Task<bool> UpdateMonitorInternalAsync(int? oldMonitorNumber, string cellLayout, int? newMonitorNumber, string newMonitorName);

        /// <summary>
        /// The argument defaults to null, so a call with no argument passes null.
        /// </summary>
        TabViewModelBase GetTabViewModelForMonitorNumber(int? monitorNumber = null);

        TabContainerViewModelBase GetTabContainerViewModelForMonitorNumber(int? monitorNumber);

        MonitorConfig GetMonitorConfigForTabViewModel(TabViewModelBase tabViewModel);

        Task<bool> PublishSerMonitorLayoutUpdate(int monitorNumber, IList<ISerMonitor> localMonitors, CellLayout tabLayout);

        List<int?> GetMonitorNumbers();

        Task<bool> AcceptMonitorCellModification(int? monitorNumber);
    }
}
