using System;
using CommonServiceLocator;
using Unity;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Interfaces.Monitor;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViews;
using Dranetia.Phoenix.UI.Prime.ScreenArranger;
using Dranetia.Phoenix.UI.Prime.User;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.CollabTab;
using Dranetia.Phoenix.UI.Tab.Investigation;
using Dranetia.Phoenix.UI.Tab.MonitorWallTab;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Phoenix.UI.Tab.TrafficXpertTab;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.Util.WindowManager;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources.Custom;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.ViewModel
{
    /// <summary>
    /// Creates the tab, tab mode and window view models with the services they need (see <see cref="ViewModelFactory"/>).
    /// </summary>
    public interface IViewModelFactory
    {
        TabSaveAsWindowViewModel CreateTabSaveAsWindowViewModel(TabDefinitionModel tabDefinition);
        WorkspaceEditWindowViewModel CreateWorkspaceEditWindowViewModel(WorkspaceDefinitionModel workspaceDefinition);
        TabSaveAsWindowViewModel CreateTabSaveAsWindowViewModel(TabViewModel tabViewModel);
        RetrimTabViewModel CreateRetrimTabViewModel(ExportViewModel exportViewModel, IDispatcher dispatcher);
        TabViewModel CreateTabViewModel(ISerTab serTab);
        TabModeViewModel CreateTabModeViewModel(TabModeModel tabMode, TabViewModel parentTabViewModel);
        TabViewModel CreateTabViewModel(TabDefinitionModel tabDefinition, ISerPlaybackState playbackState);
        TabDefinitionModel NewTabDefinitionModel(ISerTab serTab, ISerCellGridDefinition cellLayout, ISerUser user);
        MonitorWallTabViewModel CreateMonitorWallTabViewModel(ISerTab serTab);
        MonitorWallTabViewModel CreateMonitorWallTabViewModel(TabDefinitionModel tabDefinition);
        LogsDownloadWindowViewModel CreateDownloadLogsDialogViewModel(LogToSupportHelper logToSupportHelper);
        TrafficXpertTabViewModel CreateTrafficXpertTabViewModel(ISerTab serTab);
        TrafficXpertTabViewModel CreateTrafficXpertTabViewModel(TabDefinitionModel tabDefinition);
    }
}
