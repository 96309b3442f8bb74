/*
 * Builds and runs the main cell-grid tab view model. The constructor takes its services from the
 * tab environment and resolves the tab definition from one of three sources. It then creates the
 * commands, registers messenger handlers, subscribes to throttled on-screen data source streams,
 * sets up sync playback, starts timers and registers with the monitor manager. Cell view models
 * live in a batched observable collection that is shown to bindings through a read-only wrapper,
 * and each collection is synchronized for WPF with its own lock. Collection changes attach or
 * detach a handler on each cell's PropertyChanged, which keeps HasPlugin, PluginCount and
 * IsAnyCellSelfDowngraded current. Many message and stream handlers only raise a HasAudio change
 * so bindings re-read it.
 */
using Common.Command;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;

using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Components.CustomTabControl;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Paging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Core.Commands;
using Dranetia.Phoenix.UI.FullScreen;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Prime.PluginsList;
using Dranetia.Phoenix.UI.Prime.Salvo;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViews;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Tab.CellLayoutTab;
using Dranetia.Phoenix.UI.Tab.Investigation;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.UI.Alerts.Messages;
using Dranetia.Phoenix.UI.Cell.Audio.Messages;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Tab.CollabTab;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Serenity.Resources.Custom.Messages;
using Dranetia.Phoenix.UI.Cell.Playback;
using Dranetia.Phoenix.UI.Tab.Capabilities;
using Dranetia.Phoenix.UI.Tab.CellLayoutTab.Capabilities;
using System.Reactive.Subjects;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// Represents the main tab ViewModel in Phoenix.  This is the primary user experience for video viewing.
    /// </summary>
    public partial class TabViewModel : TabViewModelBase, IDropTarget, ICellParentTabViewModel, ICustomTabControlViewModel
    {
        private const int MAX_DROPPED_SOURCES = 25;

        #region services

        /// <summary>
        /// These services are assigned once in the constructor, mostly straight from the tab
        /// environment. The collab change processor is the exception: it is built there around this
        /// instance.
        /// </summary>
        private readonly IShutdownManager _shutdownManager;
        private readonly ICellSwapManager _cellSwapManager;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly ITooltipManager _tooltipManager;
        private readonly ICollabTabManager _collabTabManager;
        private readonly CollabTabChangeProcessor _collabTabChangeProcessor;
        private readonly ISecurityManager _securityManager;
        private readonly IViewModelFactory _viewModelFactory;
        private readonly IPluginFinder _pluginFinder;
        private readonly IMonitorManager _monitorManager;
        private readonly ILoginManager _loginManager;
        private readonly ISendToHelper _sendToHelper;

        #endregion services

        //Holds key shortcut information
        private HashSet<KeyShortcutAction> _keyShortcutActions;

        /// <summary>
        /// Each collection passed to BindingOperations.EnableCollectionSynchronization gets its own
        /// lock object. WPF takes that lock when it reads the collection, so any code that changes
        /// CellViewModelsInternal off the UI thread has to hold _cellViewModelLock.
        /// </summary>
        private readonly object _cellViewModelLock = new object();
        private readonly object _cellViewModelReadOnlyLock = new object();
        /// <summary>
        /// Starts as Disposable.Empty, so disposing it before the constructor stores the monitor
        /// registration is a no-op.
        /// </summary>
        private IDisposable _monitorRegistration = Disposable.Empty;
        /// <summary>
        /// Holds both throttled on-screen data source subscriptions, so a single Dispose ends both
        /// of them.
        /// </summary>
        private CompositeDisposable _videoLoadUnloadSubscription = new CompositeDisposable();
        private bool _userCanChangeCells = true;
        private bool _hasSaveTabPermission = true;

        #region Overrides of TabViewModelBase

        private string _customDisplayName;

        private readonly INavigationManager _navigationManager;

        private readonly TabCellNextPreviousHelper _tabCellNextPreviousHelper;
        private CellMaximizedModel _cellMaximizedInfo;
        private bool _isTabChanging;
        private bool _isUnloading;
        private bool _hasPlugin;
        private int _pluginCount;
        /// <summary>
        /// This field is readonly, so only the constructor can change it. It is true while the
        /// constructor runs and false afterwards, and isCollabTabUpdateAllowed uses it to block
        /// collaborative updates during setup.
        /// </summary>
        private readonly bool _isConstructing;
        private PropertyObserver<ITabDefinitionModel> _tabDefinitionPropertyObserver;
        private DispatcherTimer _saveStatusChangedTimer;
        private DispatcherTimer _collabTabDigitalPtzUpdateTimer;
        private ISavedViewManager _savedViewManager;
        /// <summary>
        /// A read-only view over CellViewModelsInternal. It reflects every change to the inner
        /// collection, but holders of the view cannot add or remove cells through it.
        /// </summary>
        private readonly ReadOnlyObservableCollection<CellViewModelBase> _cellViewModels;
        private InvestigationSaveStatus _saveStatus;
        private ITabDefinitionModel _tabDefinition;
        private bool _isDirty;
        private bool _isReadOnly;
        private bool _hasSaveCollabTabPermission;
        private bool _isNewWindowCheckAutoPtz;
        private bool _altKeyIsDown;
        private CellViewModelBase _selectedViewModel;
        private bool _isAnyCellSelfDowngraded;

        public event EventHandler<MaximizedCellChangedEventArgs> MaximizedCellChanged;

        public event EventHandler<Dranetia.Phoenix.Common.Events.EventArgs<TabSaveAsWindowViewModel>> TabSaveAs;

        /// <summary>
        /// Instantiates a new TabViewModel.
        /// </summary>
        /// <param name="viewModelContext"> </param>
        /// <param name="tabEnvironment"> </param>
        /// <param name="tabDefinition"> </param>
        public TabViewModel(ViewModelContext viewModelContext, CellLayoutTabEnvironment tabEnvironment, TabDefinitionModel tabDefinition = null)
            : base(tabEnvironment, viewModelContext)
        {
            _isConstructing = true;
            // A new identity for each instance, separate from TabDefinition.TabID, which stays
            // Guid.Empty for an unsaved tab.
            TabViewModelId = Guid.NewGuid();
            IsFinishedLoading = false;
            _cellSwapManager = tabEnvironment.CellSwapManager;
            _shutdownManager = tabEnvironment.ShutdownManager;
            _pluginFinder = tabEnvironment.PluginFinder;
            _monitorManager = tabEnvironment.MonitorManager;
            _loginManager = tabEnvironment.LoginManager;

            Dispatcher = tabEnvironment.Dispatcher;
            Messenger = tabEnvironment.Messenger;
            WorkspaceManager = tabEnvironment.WorkspaceManager;
            LayoutManager = tabEnvironment.LayoutManager;
            PlaybackManagerFactory = tabEnvironment.PlaybackManagerFactory;
            _globalWindowManager = tabEnvironment.GlobalWindowManager;
            SavedViewManager = tabEnvironment.SavedViewManager;
            _tooltipManager = tabEnvironment.TooltipManager;

            _navigationManager = tabEnvironment.NavigationManager;

            _securityManager = tabEnvironment.SecurityManager;
            _collabTabManager = tabEnvironment.CollabTabManager;
            _collabTabChangeProcessor = new CollabTabChangeProcessor(this, _collabTabManager, tabEnvironment.Messenger, tabEnvironment.PluginFactory, Dispatcher);

            CellViewModelsInternal = new BatchedObservableCollection<CellViewModelBase>();
            // The wrapper must be built over the same instance that later gets the
            // CollectionChanged handler, so both stay in step.
            _cellViewModels = new ReadOnlyObservableCollection<CellViewModelBase>(CellViewModelsInternal);
            _viewModelFactory = tabEnvironment.ViewModelFactory;
            _sendToHelper = tabEnvironment.SendToHelper;

            // Both collections are registered because bindings may target either the inner
            // collection or the read-only wrapper.
            BindingOperations.EnableCollectionSynchronization(CellViewModelsInternal, _cellViewModelLock);
            BindingOperations.EnableCollectionSynchronization(_cellViewModels, _cellViewModelReadOnlyLock);

            // define tab and grid
            if (tabDefinition != null)
            {
                // Precedence is the explicit argument first, then a "tabDefinition" context
                // parameter, and otherwise a new definition built from the "serTab" parameter.
                TabDefinition = tabDefinition;
            }
            else if (viewModelContext.IsParamExists("tabDefinition"))
            {
                TabDefinition = viewModelContext.GetParam<TabDefinitionModel>("tabDefinition");
            }
            else
            {
                // Reached only when neither definition source exists, so the context must then
                // carry "serTab". Its CurrentLayoutId selects the default grid layout from
                // LayoutManager.
                var serTab = viewModelContext.GetParam<ISerTab>("serTab");
                var defaultCellGridDef = LayoutManager.GetLayout(serTab.CurrentLayoutId.ToLayoutTypeString());
                TabDefinition = new TabDefinitionModel(serTab, defaultCellGridDef, WorkspaceManager.CurrentUser, tabEnvironment.SecurityManager, WorkspaceManager, tabEnvironment.KeyboardShortcutManager, _loginManager);
            }
            // Hooked after TabDefinition is assigned, so OnPropertyChanged does not see any
            // notification raised by that first assignment.
            PropertyChanged += OnPropertyChanged;
            Messenger.Register<CellSelectedMessage>(this, ReceiveCellSelectedMessage);
            Messenger.Register<RequestCellSelectedMessage>(this, ReceiveRequestCellSelectedMessage);
            Messenger.Register<UserPreferenceChangedMessage>(this, ReceiveUserPreferenceChangedMessage);

            if (TabDefinition.TabID != Guid.Empty)
            {
                // A saved tab looks up its workspace copy by TabID. SavedDefinition becomes a
                // clone of it, or null when no definition matches or the clone is not a
                // TabDefinitionModel. A tab whose TabID is Guid.Empty leaves SavedDefinition
                // untouched here.
                var defn = WorkspaceManager.TabDefinitions.FirstOrDefault(def => def.TabID == TabDefinition.TabID);
                SavedDefinition = defn?.Clone() as TabDefinitionModel;
            }

            // Command defs...
            TabSaveCommand = new RelayCommand(ExecuteTabSaveCommand, CanExecuteTabSaveCommand);
            TabSaveAsCommand = new AsyncDelegateCommand(ExecuteTabSaveAsCommand, CanExecuteTabSaveAsCommand);
            TabSendCommand = new RelayCommand(ExecuteTabSendCommand);
            ActivateCommand = new KeyBindingCommand(ExecuteActivatePtzCommand, null);
            ActivateAltCommand = new KeyBindingCommand(ExecuteActivateDigitalPtzCommand, null);
            HomeCommand = new KeyBindingCommand(ExecuteHomeKeyUp, null);
            HideAssignDialogCommand = new KeyBindingCommand<FrameworkElement>(ExecuteHideCellCallUpDialogCommand, null);
            EscapeCommand = new KeyBindingCommand<FrameworkElement>(ExecuteEscapeCommand, null);
            ShowHideFullScreenCommand = new KeyBindingCommand(ToggleMaximizeSelectedCell, null);
            DisconnectCommand = new KeyBindingCommand(ExecuteDisconnectCommand, null);
            DisconnectAllCommand = new KeyBindingCommand(ExecuteDisconnectAllCommand, null);
            ToggleSyncPlaybackGroupCommand = new KeyBindingCommand(ExecuteToggleSyncPlaybackGroupCommand, null);
            // All transport (VCR) commands share CanExecuteVcrCommand, so one rule enables or
            // disables them together.
            FastReverseCommand = new KeyBindingCommand(ExecuteFastReverseCommand, CanExecuteVcrCommand);
            FastForwardCommand = new KeyBindingCommand(ExecuteFastForwardCommand, CanExecuteVcrCommand);
            PlayPauseCommand = new KeyBindingCommand(ExecutePlayPauseCommand, CanExecuteVcrCommand);
            ReversePlayPauseCommand = new KeyBindingCommand(ExecuteReversePlayPauseCommand, CanExecuteVcrCommand);
            GoLiveCommand = new KeyBindingCommand(ExecuteGoLiveCommand, null);
            FrameReverseCommand = new KeyBindingCommand(ExecuteFrameReverseCommand, CanExecuteVcrCommand);
            FrameForwardCommand = new KeyBindingCommand(ExecuteFrameForwardCommand, CanExecuteVcrCommand);
            SkipBackCommand = new KeyBindingCommand(ExecuteSkipBackCommand, CanExecuteVcrCommand);
            SkipMinutesCommand = new KeyBindingCommand<int>(ExecuteSkipMinutesCommand, CanExecuteVcrCommand);
            SkipSecondsCommand = new KeyBindingCommand<int>(ExecuteSkipSecondsCommand, CanExecuteVcrCommand);
            NextSourceCommand = new KeyBindingCommand(ExecuteNextSourceCommand, null);
            PreviousSourceCommand = new KeyBindingCommand(ExecutePreviousSourceCommand, null);
            // Runs after the key commands above exist. The KeyShortcutActions getter also builds
            // the shortcuts lazily if _keyShortcutActions is still null.
            BuildShortcuts();
            ChangeTabModeCommand = new RelayCommand<Type>(ExecuteChangeTabModeCommand);
            RemoveSelfDowngradeCommand = new AsyncOneAtATimeCommand(ExecuteRemoveSelfDowngradeCommand);
            SetAspectRatioCommand = new RelayCommand<VideoAspectRatioMode>(ExecuteSetAspectRationCommand);
            SetThinCellBorderCommand = new RelayCommand<bool>(ExecuteSetThinCellBorderCommand);

            // Register all messages...
            Messenger.Register<LoadPluginMessage>(this, ReceiveLoadPluginMessage);
            Messenger.Register<TabSavedMessage>(this, ReceiveTabSavedMessage);
            // Register takes an Action, so this lambda is async void. The messenger does not wait
            // for ReceiveCellCloseMessage to finish.
            Messenger.Register<CellCloseMessage>(this, async msg => await ReceiveCellCloseMessage(msg));
            Messenger.Register<SwapCellTypeMessage<VideoCellViewModel>>(this, ReceiveSwapCellTypeMessage);
            Messenger.Register<ArrowKeyMessage>(this, ReceiveArrowKeyMessage);
            Messenger.Register<GlobalKeybindingCommandMessage>(this, ReceiveGlobalKeybindingCommandMessage);
            Messenger.Register<ShowCellCallUpDialogMessage>(this, ReceiveShowCellCallUpDialogMessage);
            Messenger.Register<DisconnectAllMessage>(this, ReceiveDisconnectAllMessage);
            Messenger.Register<DataSourceOnlineMessage>(this, DataSourceOnlineMessageReceived);
            Messenger.Register<DataSourceOfflineMessage>(this, DataSourceOfflineMessageReceived);
            Messenger.Register<DataSourceChangedMessage>(this, DataSourceChangedMessageReceived);
            Messenger.Register<MuteMessage>(this, MuteMessageReceived);
            Messenger.Register<UnmuteMessage>(this, UnmuteMessageReceived);

            // Load Unload Handling
            _videoLoadUnloadSubscription.Add(WorkspaceManager.OnScreenDataSourceManager.DataSourcesAddedToScreen.Throttle(TimeSpan.FromSeconds(2)).Subscribe(OnVideoAdded));
            _videoLoadUnloadSubscription.Add(WorkspaceManager.OnScreenDataSourceManager.DataSourcesRemovedFromScreen.Throttle(TimeSpan.FromSeconds(2)).Subscribe(OnVideoRemoved));

            // Sync Playback
            CurrentSyncPlaybackManager = CreateSyncPlaybackManagerInstance();
            // Stays null when the context has no "playbackState" parameter, and
            // InitSyncPlaybackState receives that null.
            ISerPlaybackState playbackState = null;
            if (viewModelContext.IsParamExists("playbackState"))
            {
                playbackState = viewModelContext.GetParam<ISerPlaybackState>("playbackState");
            }
            InitSyncPlaybackState(playbackState);
            // The group-changed handler and bar visibility are set up only when a sync playback
            // manager was actually created.
            if (CurrentSyncPlaybackManager != null)
            {
                CurrentSyncPlaybackManager.SyncPlaybackGroupChanged += CurrentSyncPlaybackManager_SyncPlaybackGroupChanged;
                AdjustSyncPlaybackBarVisibility();
            }

            // Permissions
            GetSaveTabPermission().RunAsync();

            _tabCellNextPreviousHelper = new TabCellNextPreviousHelper(this, tabEnvironment.SecurityManager);

            // A 15-second timer that is created here but not started. When it ticks,
            // StartSaveStatusChangedTimer stops it and clears a Saved status.
            _saveStatusChangedTimer = new DispatcherTimer();
            _saveStatusChangedTimer.Tick += StartSaveStatusChangedTimer;
            _saveStatusChangedTimer.Interval = TimeSpan.FromSeconds(15);

            // Polls once per second. Each tick stops the timer and either hands the update to the
            // thread pool or restarts the timer. So it keeps retrying until the tab is
            // collaborative and neither constructing nor unloading, then runs the update once and
            // stays stopped.
            _collabTabDigitalPtzUpdateTimer = new DispatcherTimer();
            _collabTabDigitalPtzUpdateTimer.Tick += StartCollabTabDigitalPtzUpdateTimer;
            _collabTabDigitalPtzUpdateTimer.Interval = TimeSpan.FromSeconds(1);
            _collabTabDigitalPtzUpdateTimer.Start();

            // The returned disposable is kept so the registration can be released later.
            _monitorRegistration = _monitorManager.Register();

            // Attached last, so cells already in the collection at this point get no
            // PropertyChanged subscription. Only cells added later are subscribed.
            CellViewModelsInternal.CollectionChanged += CellViewModelsInternal_CollectionChanged;
            _isConstructing = false;
        }

        /// <summary>
        /// Capabilities for a cell-layout tab, built around this instance.
        /// </summary>
        protected override TabCapabilities InitializeCapabilities()
        {
            return new CellLayoutTabCapabilities(this);
        }

        /// <summary>
        /// HasPlugin and PluginCount are recomputed on every change. Subscriptions are adjusted
        /// only for Add, Remove and Replace; Reset and Move only refresh the plugin values.
        /// </summary>
        private void CellViewModelsInternal_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateHasPlugin();
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                AddPropertyChanged(e.NewItems);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                RemovePropertyChanged(e.OldItems);
            }
            else if (e.Action == NotifyCollectionChangedAction.Replace)
            {
                // For Replace, the old items are unsubscribed before the new ones are subscribed,
                // so an item that is replaced by itself ends up with exactly one handler.
                RemovePropertyChanged(e.OldItems);
                AddPropertyChanged(e.NewItems);
            }
        }

        private void AddPropertyChanged(IList cellViewModels)
        {
            // Every item is cast to NotifyPropertyChangedBase, so an item of any other type throws
            // InvalidCastException here.
            foreach (var observed in cellViewModels)
            {
                ((NotifyPropertyChangedBase)observed).PropertyChanged += CellViewModel_PropertyChanged;
            }
        }

        private void RemovePropertyChanged(IList cellViewModels)
        {
            foreach (var observed in cellViewModels)
            {
                ((NotifyPropertyChangedBase)observed).PropertyChanged -= CellViewModel_PropertyChanged;
            }
        }

        /// <summary>
        /// Only cells implementing ICanShutdown are counted. For example, three such cells with two
        /// plugins give HasPlugin true and PluginCount 2. A null CellViewModels gives false and 0.
        /// </summary>
        private void UpdateHasPlugin()
        {
            HasPlugin = CellViewModels?.OfType<ICanShutdown>().Any(p => p.HasPlugin) ?? false;
            PluginCount = CellViewModels?.OfType<ICanShutdown>().Where(p => p.HasPlugin).Count() ?? 0;
        }

        /// <summary>
        /// Runs for every subscribed cell property change and reacts to three property names only.
        /// </summary>
        private void CellViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CellViewModelBase.HasPlugin))
            {
                UpdateHasPlugin();
            }

            if (e.PropertyName == nameof(CellViewModelBase.ParentTabViewModel))
            {
                // A ParentTabViewModel change from a sender that is not a CellViewModelBase is
                // only logged; the plugin values are not recomputed for it.
                if (sender is CellViewModelBase == false)
                {
                    Log.Info(string.Format("Cells parent was set by {0}. Has plugin in tab may not be correct.", sender.GetType()));
                }
            }
            else if (e.PropertyName.Equals(nameof(VideoCellViewModelBase.IsSelfDowngraded)))
            {
                // Recomputed across all video cells on each change, so the flag clears once the
                // last self-downgraded cell recovers.
                var vcellvms = CellViewModels.OfType<VideoCellViewModelBase>();
                IsAnyCellSelfDowngraded = vcellvms.Any(p => p.IsSelfDowngraded);
            }
        }
        public IDispatcher Dispatcher { get; }

        /// <summary>
        /// Collaborative updates run only for a collaborative definition, after construction and
        /// while the tab is not unloading. A null TabDefinition counts as not collaborative.
        /// </summary>
        private bool isCollabTabUpdateAllowed => TabDefinition?.IsCollaborative == true && !_isConstructing && !_isUnloading;

        private void StartCollabTabDigitalPtzUpdateTimer(object sender, EventArgs e)
        {
            // Stopped first so a slow tick cannot overlap the next one.
            _collabTabDigitalPtzUpdateTimer.Stop();
            if (isCollabTabUpdateAllowed)
            {
                // Task.Run moves the update off the dispatcher thread. This path does not restart
                // the timer.
                Task.Run(() => { UpdateCollabTabDigitalPtzState(); });
            }
            else
            {
                _collabTabDigitalPtzUpdateTimer.Start();
            }

        }

        /// <summary>
        /// Works as a one-shot: the tick stops the timer, resets only a Saved status to None and
        /// leaves other statuses as they are.
        /// </summary>
        private void StartSaveStatusChangedTimer(object sender, EventArgs e)
        {
            _saveStatusChangedTimer.Stop();
            if (SaveStatus == InvestigationSaveStatus.Saved)
            {
                SaveStatus = InvestigationSaveStatus.None;
            }
        }

        private void UnmuteMessageReceived(UnmuteMessage obj)
        {
            // Only mute changes for a cell in this tab refresh HasAudio; messages for other tabs'
            // cells are ignored.
            if (CellViewModels != null && CellViewModels.Any(c => c.CellInfo.Id == obj.CellId))
                NotifyPropertyChanged(nameof(HasAudio));
        }

        private void MuteMessageReceived(MuteMessage obj)
        {
            if (CellViewModels != null && CellViewModels.Any(c => c.CellInfo.Id == obj.CellId))
                NotifyPropertyChanged(nameof(HasAudio));
        }

        private void DataSourceChangedMessageReceived(DataSourceChangedMessage obj)
        {
            // Every data source change raises a HasAudio change, whichever source the message
            // concerns.
            NotifyPropertyChanged(nameof(HasAudio));
        }

        private void DataSourceOfflineMessageReceived(DataSourceOfflineMessage obj)
        {
            NotifyPropertyChanged(nameof(HasAudio));
        }

        private void DataSourceOnlineMessageReceived(DataSourceOnlineMessage obj)
        {
            NotifyPropertyChanged(nameof(HasAudio));
        }

        /// <summary>
        /// Fires through the throttled removal stream, so one call can stand for several removals.
        /// </summary>
        private void OnVideoRemoved(OnScreenDataSource dataSourceAdded)
        {
            NotifyPropertyChanged(nameof(HasAudio));
        }

        private void OnVideoAdded(OnScreenDataSource dataSouceRemoved)
        {
            NotifyPropertyChanged(nameof(HasAudio));
        }

        /// <summary>
        /// Manages converting Serenity grid info to concrete cells
        /// </summary>
        protected ITabLayoutManager LayoutManager { get; }

        /// <summary>
        /// Provides useful methods for setting the state of this view model.
        /// </summary>
        protected IWorkspaceManager WorkspaceManager { get; }

        /// <summary>
        /// Allows this viewmodel to communicate with other viewmodels.
        /// </summary>
        protected IMessenger Messenger { get; }

        /// <summary>
        /// Helps build playback manager instances.
        /// </summary>
        protected IPlaybackManagerFactory PlaybackManagerFactory { get; }

        /// <summary>
        /// Flag for whether to consider cell selected messages.
        /// </summary>
        protected bool IgnoreCellSelectedMessages { get; set; } = false;

        /// <summary>
        /// The viewmodels currently displayed in cells for this viewmodel
        ///  Single instance, do not hand out anywhere inside the viewmodel!
        /// </summary>
        protected BatchedObservableCollection<CellViewModelBase> CellViewModelsInternal { get; }

        /// <summary>
        /// The getter builds the set on first use if the constructor has not done so yet, so
        /// readers never get null from it once BuildShortcuts has filled the field.
        /// </summary>
        protected HashSet<KeyShortcutAction> KeyShortcutActions
        {
            get
            {
                if (_keyShortcutActions == null)
                {
                    BuildShortcuts();
                }
                return _keyShortcutActions;
            }
        }

        /// <summary>
        /// Receives a message to open "Call Up" dialog with typed digit
        /// </summary>
        /// <param name="message">Message contained <see cref="ShowCellCallUpDialogMessage"/></param>
        private async void ReceiveShowCellCallUpDialogMessage(ShowCellCallUpDialogMessage message)
        {
            // A null message, or a tab with no selected cell, returns quietly without opening any
            // dialog.
            if (message == null)
                return;

            var currentCell = FindSelected();
            if (currentCell == null)
                return;

            // The dialog is awaited before the refresh rate is updated. For a cell that is not a
            // VideoCellViewModelBase, the as-cast passes null to UpdateCellRefreshRate.
            await currentCell.ShowCellCallUpDialog(message.InputKey, CallUpDialogMode.CameraCallUp);
            UpdateCellRefreshRate(currentCell as VideoCellViewModelBase);
        }

        #endregion
    }
}
