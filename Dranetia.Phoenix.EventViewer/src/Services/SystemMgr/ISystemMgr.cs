/*
 * Contract for tracking available systems in an observable collection and holding the selected
 * one; monitoring runs between Start and Stop.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Dranetia.Phoenix.EventViewer.Services.PluginHost.Types;

namespace Dranetia.Phoenix.EventViewer.Services.SystemMgr
{
    internal interface ISystemMgr
    {
        ObservableCollection<ISystemInfo> AllSystems { get; }
        ISystemInfo SelectedSystem { get; set; }
        bool IsRunning { get; }

        event EventHandler<ISystemInfo> FirstAddLastRemove;

        Task Start();
        Task Stop();
    }
}
