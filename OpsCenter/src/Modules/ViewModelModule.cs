/*
 * Registers the application's view models and a few services in a Unity container. Most use the
 * default transient lifetime, so each Resolve builds a fresh instance with its constructor
 * dependencies injected. The exceptions are one pre-built instance and one container-held
 * singleton. The post-login checks are registered by name and exposed together through a deferred
 * lookup.
 */
using Unity;
using Unity.Lifetime;
using Dranetia.Phoenix.Common.Infrastructure;
using Dranetia.Phoenix.Common.Networking;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.PostLoginChecks;
using Dranetia.Phoenix.UI.Playback.Scrubber.ViewModel;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Prime.BookmarkList;
using Dranetia.Phoenix.UI.Prime.Configuration;
using Dranetia.Phoenix.UI.Prime.Help;
using Dranetia.Phoenix.UI.Prime.PluginsList;
using Dranetia.Phoenix.UI.Prime.ScreenArranger;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViewLauncher;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViewWindow;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Prime.SourceList.FolderView;
using Dranetia.Phoenix.UI.Prime.User;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Investigation;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.Tags;
using System;

namespace Dranetia.Phoenix.UI.Modules
{
    /// <summary>
    /// Register the types used by this UI application.
    /// </summary>
    /// <remarks>Singleton instances should use <see cref="ContainerControlledLifetimeManager"/></remarks>
    public class ViewModelModule : IModule
    {
        #region IModule Members
        /// <summary>
        /// Register types used by this module
        /// </summary>
        /// <param name="container">The container to register types with</param>
        public void RegisterTypes(IUnityContainer container)
        {
            // RegisterType with no lifetime manager is transient: two resolves of
            // LoginCredentialsViewModel give two separate objects, so no state carries over
            // between them.
            container.RegisterType<LoginCredentialsViewModel>();
            container.RegisterType<SourceListViewModel>();
            container.RegisterType<TabWindowViewModel>();
            container.RegisterType<PrimeViewModel>();
            container.RegisterType<PrimeWindowViewModel>();
            container.RegisterType<VideoCellViewModel>();
            container.RegisterType<PluginCellViewModel>();
            container.RegisterType<OverlayPluginCellViewModel>();
            container.RegisterType<ConfigurationRequiredViewModel>();
            container.RegisterType<LoginWindowViewModel>();
            container.RegisterType<SharedDisplayExitDialogViewModel>();
            container.RegisterType<UserViewModel>();
            container.RegisterType<UserPreferencesWindowViewModel>();
            container.RegisterType<AboutWindowViewModel>();
            container.RegisterType<SavePresetWindowViewModel>();
            container.RegisterType<TabSaveAsWindowViewModel>();
            container.RegisterType<DocumentViewerWindowViewModel>();
            container.RegisterType<DataSourceInfoViewModel>();
            container.RegisterType<MonitorConfigurationWindowViewModel>();
            container.RegisterType<AlertsViewModel>();
            container.RegisterType<AlertsIconViewModel>();
            container.RegisterType<PlaybackScrubberV2ViewModel>();
            container.RegisterType<ExportViewModel>();
            container.RegisterType<ConnectionLostDialogViewModel>();
            container.RegisterType<BookmarkListViewModel>();
            container.RegisterType<BookmarkListCalendarViewModel>();
            container.RegisterType<EditDataSourceDialogViewModel>();
            // RegisterInstance hands this one object, built here at registration time, to every
            // resolve, so all consumers share the popup view model's state.
            container.RegisterInstance<JumpToPopupViewModel>(new JumpToPopupViewModel());
            // Maps the interface to its concrete class, transient like the view models, so each
            // consumer depending on INetworkInformation gets a new NetworkInformation.
            container.RegisterType<INetworkInformation, NetworkInformation>();
            container.RegisterType<SavedViewLauncherWindowViewModel>();
            container.RegisterType<SavedViewsWindowViewModel>();
            container.RegisterType<TabContainerViewModel>();
            container.RegisterType<SharedDisplayTabContainerViewModel>();
            container.RegisterType<TabViewModel>();
            container.RegisterType<EmptyCellViewModel>();
            container.RegisterType<SyncPlaybackBarViewModel>();
            container.RegisterType<TabDefinitionModel>();
            container.RegisterType<InvestigationTabViewModel>();
            container.RegisterType<RetrimTabViewModel>();
            container.RegisterType<WorkspaceListViewModel>();
            container.RegisterType<TabListViewModel>();
            // ContainerControlledLifetimeManager makes AvailablePluginList a singleton within this
            // container: the first resolve creates it and later resolves return that same
            // instance.
            container.RegisterType<AvailablePluginList>(new ContainerControlledLifetimeManager());
            container.RegisterType<PluginsViewModel>();
            // Consumers asking for IEditConfigurationViewModel or ISystemConnectionsViewModel
            // receive the concrete view model, still transient.
            container.RegisterType<IEditConfigurationViewModel, EditConfigurationViewModel>();
            container.RegisterType<ISystemConnectionsViewModel, SystemConnectionsViewModel>();
            container.RegisterType<FolderTagsViewModel>();
            // PostLoginChecks
            container.RegisterType<ISystemCheck,SystemNameCheck>("SystemNameCheck");
            // The checks carry distinct names because Unity's ResolveAll returns named
            // registrations only; an unnamed registration would not join the set, and reusing a
            // name would replace the earlier check.
            container.RegisterType<ISystemCheck,DeviceAndMonitorSetup>("DeviceAndMonitorCheck");
            // The lambda captures the container and runs ResolveAll only on the first Value
            // access, so checks registered after this line are still found; Lazy then caches that
            // result for later accesses.
            container.RegisterInstance<Lazy<System.Collections.Generic.IEnumerable<ISystemCheck>>>(new Lazy<System.Collections.Generic.IEnumerable<ISystemCheck>>(() => { return container.ResolveAll<ISystemCheck>(); }));
            // PostLoginChecksRunner is transient, so each resolve builds a new runner.
            container.RegisterType<PostLoginChecksRunner>();
        }
        #endregion
    }
}
