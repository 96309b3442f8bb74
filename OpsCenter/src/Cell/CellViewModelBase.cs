/*
 * Provides the shared view-model behaviour of one cell in a tab: dragging it out into a new
 * window, accepting drops, maximizing it within its tab, a call-up dialog for typing camera
 * numbers, preset numbers or times, and a panel of notifications that remove themselves. Numbers
 * typed into the dialog are matched by prefix against the security repository's last data-source
 * results. They are narrowed to one camera or shown as a pick list, then either loaded into this
 * cell through the parent tab or pushed to a local or remote monitor. Loading and unloading go
 * through a CellLoader that calls the protected virtual LoadCellContentAsyncInternal and
 * UnloadCellContentAsyncInternal hooks, which subclasses override. Cells coordinate through the
 * default Messenger, and call-up dialog updates are scoped by the parent window's messenger token.
 * Actions that affect playback are first offered to the selected tab's playback capabilities,
 * which may veto them.
 */
using Dranetia.Phoenix.Common.DragAndDrop;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Unity;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Instrumentation.Dispatcher;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Monitor;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.Interfaces.Tooltip;
using Dranetia.Phoenix.UI.Cell.Alarms;
using Dranetia.Phoenix.UI.Cell.Audio.Messages;
using Dranetia.Phoenix.UI.Cell.Helpers;
using Dranetia.Phoenix.UI.Cell.Notification;
using Dranetia.Phoenix.UI.Cell.Util;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.UI.FullScreen;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Monitors;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Playback.Scrubber.View;
using Dranetia.Phoenix.UI.Playback.Scrubber.ViewModel;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.CollabTab;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.View;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom.Messages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.PluginHost;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// Base for every cell view model; it is also its own drag source, and GetDragObject hands out
    /// the cell itself so that a drop elsewhere receives this instance rather than a copy of its
    /// data.
    /// </summary>
    public abstract class CellViewModelBase : SeViewModelBase, IDragSource, IHaveTooltip
    {
        /// <summary>
        /// Milliseconds, because System.Timers.Timer takes its interval in milliseconds; each
        /// displayed notification gets its own one-shot timer of this length.
        /// </summary>
        private const double NOTIFICATION_DISMISS_TIME = 4.321 * 1000; //4.321 seconds

        #region public static variables

        /// <summary>
        /// Keys the constructor reads from the ViewModelContext; the values are cast with "as", so
        /// a missing entry or one of another type leaves CellDefinition or CellInfo null rather
        /// than throwing.
        /// </summary>
        public static readonly string CellDefinitionKey = "CellDefinition";
        public static readonly string CellInfoKey = "CellInfo";

        #endregion


        #region private and protected variables

        protected readonly IPlaybackManagerFactory _playbackManagerFactory;
        protected readonly IWorkspaceManager _workspaceManager;
        protected readonly ILoginManager _loginManager;
        protected readonly IBookmarkManager _bookmarkManager;
        protected readonly ISecurityManager _securityManager;
        protected readonly IGlobalWindowManager _globalWindowManager;
        
        protected readonly CellDropHandler _dropHandler;

        /// <summary>
        /// Pick list shown when a typed number matches more than one data source; it is filled only
        /// by ShowMatchingCallUpCameras and emptied on hide, on failed lookups and by
        /// ResetCallUpCameras.
        /// </summary>
        private readonly ObservableCollection<ISerDataSource> _callUpCameras = new ObservableCollection<ISerDataSource>();
        private readonly ObservableCollection<string> _notifications;
        /// <summary>
        /// Created in the constructor with this class's internal load and unload hooks, and
        /// disposed in OnBeforeCleanup; LoadCellContentAsync, UnloadCellContentAsync and
        /// ReloadCellContentAsync all go through it.
        /// </summary>
        private readonly CellLoader _cellLoader;
        private readonly IMonitorManager _monitorManager;

        protected Cursor _customCursor;

        protected DragDropWindow _newDropWindow;
        protected Point? _mouseUpCoord = null;
        private bool _isLoaded;

        private bool _isSharedDisplayMode;

        #region Actual cell-type-specific values

        protected CameraPtzStatus _status; // cell camera state
        protected ISerCellDefinition _cellDefinition;
        protected ISerCell _cellInfo;
        protected IList<CellAlarmModel> _alarms;
        protected IList<CellAlarmModel> _previousAlarms;

        #endregion

        private bool _isSelected;
        private bool _isDropTarget;
        private bool _wantsJoystickOrKeyboardInput = false;
        private bool _isCellHoverControlsVisible;
        protected ICellParentDetail _parentDetail;
        private bool _isMaximizedCellActivated;
        private ITucsonController _tucsonController;

        private ICellParentTabViewModel _parentTabViewModel;

        protected IPlaybackManager _playbackManager;
        protected ISyncPlaybackManager _syncPlaybackManager;

        private CellInputMode _lastInputMode;

        /// <summary>
        /// Set only while ShowMatchingCallUpCameras moves keyboard focus to the duplicate-number
        /// combo box and opens it, so an InvalidateDuplicateNumberCommand raised during that step
        /// returns at once instead of rebuilding the list it is showing.
        /// </summary>
        private bool _suppressInvalidateDuplicateNumberCommand;
        /// <summary>
        /// Set when this cell opens its call-up dialog and cleared the first time the overlay is
        /// seen hidden, so the "dialog closed" message goes out once per opening.
        /// </summary>
        private bool _shouldResetCellCallUpDialog = false;
        private CellCallUpDialog _cellCallUpDialog;
        #endregion

        /// <summary>
        /// Public delegate field raised by RaiseSwappedEvent after another cell view model has
        /// taken this one's place.
        /// </summary>
        public EventHandler SwappedEventHandler;
        
        #region Constructors

        protected CellViewModelBase(ViewModelContext viewModelContext, CellEnvironment cellEnvironment)
        {

            _playbackManagerFactory = cellEnvironment.PlaybackManagerFactory;
            _workspaceManager = cellEnvironment.WorkspaceManager;
            _loginManager = cellEnvironment.LoginManager;
            _bookmarkManager = cellEnvironment.BookmarkManager;
            _securityManager = cellEnvironment.SecurityManager;
            _globalWindowManager = cellEnvironment.GlobalWindowManager;

            // The drop handler receives this cell and the managers it needs; CellDropCommand below
            // forwards drops straight to it.
            _dropHandler = new CellDropHandler(this, _workspaceManager, _bookmarkManager, cellEnvironment.NavigationManager);
            _cellLoader = new CellLoader(LoadCellContentAsyncInternal, UnloadCellContentAsyncInternal);
            _monitorManager = cellEnvironment.MonitorManager;

            Dispatcher = cellEnvironment.Dispatcher;
            RemoteMonitorService = cellEnvironment.MonitorManager.RemoteMonitorService;

            IsSharedDisplayMode = _globalWindowManager.IsSharedDisplayMode; //Default, may need to be changed when workspace opens a tab. See UpdateSharedDisplayModes().

            /// INotifications panel
            _notifications = new SynchronizedObservableCollection<string>();

            // inits collaboration control
            CollaborationWatcher = new BindingCollaborationWatcher();

            // Both values may be null here; LoadCellContentAsyncInternal checks CellDefinition
            // before using it.
            CellDefinition = viewModelContext[CellDefinitionKey] as ISerCellDefinition;
            CellInfo = viewModelContext[CellInfoKey] as ISerCell;

            CallUpMenuEnterPressedCommand = new RelayCommand<string>(ExecuteCallUpMenuEnterPressedCommand);
            AssignDataSourceCommand = new RelayCommand<string>(ExecuteAssignCameraCommand);
            JumpToTimeCommand = new RelayCommand<string>(ExecuteJumpToTimeCommand);
            GoToPresetCommand = new RelayCommand<string>(ExecuteGoToPresetCommand);
            CallUpCameraSelectedCommand = new RelayCommand(ExecuteCallUpCameraSelectedCommand);
            CellDropCommand = new RelayCommand<DragEventArgs>(_dropHandler.CellBase_Drop);
            CellDragEnterCommand = new RelayCommand<DragEventArgs>(CellBase_DragEnter);
            CellDragLeaveCommand = new RelayCommand<DragEventArgs>(CellBase_DragLeave);

            // Both maximize commands have CanExecute guards; IsMaximizedCellActivated and
            // CellLocationChanged raise CanExecuteChanged because the guards read state the
            // commands would not otherwise notice changing.
            MaximizeCellCommand = new RelayCommand(ExecuteMaximizeCellCommand, CanExecuteMaximizeCellCommand);
            ExitMaximizedCellCommand = new RelayCommand(ExecuteExitMaximizedCellCommand, CanExecuteExitMaximizedCellCommand);

            InvalidateDuplicateNumberCommand = new RelayCommand<string>(ExecuteInvalidateDuplicateNumberCommand);

            LastInputMode = CellInputMode.NavigationInputMode;

            //-clear  events for this class if any
            Messenger.Default.Unregister(this);
            //-user preferences changed (i.e. Detect HD)
            Messenger.Default.Register<UserPreferenceChangedMessage>(this, ReceiveUserPreferencesChangedMessage);

            // Watches this object's own ParentDetail changes so the call-up dialog subscription
            // follows the window the cell currently sits in.
            PropertyChanged += CellViewModelBase_PropertyChanged;

            NotificationPanel();
        }

        #endregion

        #region Private Methods

        private void CellViewModelBase_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("ParentDetail")) // cell will be added to a tab window
            {
                // Drops any earlier registration before adding one, so a cell moved between
                // windows listens only on its current window's token. The unregister names no
                // token, so it removes the registration under whichever window's token it was
                // made. When ParentDetail is null nothing is registered again.
                Messenger.Default.Unregister<UpdateCellCallUpDialogMessage>(this, ReceiveUpdateCellCallUpDialogMessage);

                if (ParentDetail != null)
                {
                    Messenger.Default.Register<UpdateCellCallUpDialogMessage>(this, GetTabMessageToken(), ReceiveUpdateCellCallUpDialogMessage);
                }
            }
        }

        #endregion

        #region Public Methods

        #region Cell Commands

        public RelayCommand<DragEventArgs> CellDropCommand { get; private set; }
        public RelayCommand<DragEventArgs> CellDragEnterCommand { get; private set; }
        public RelayCommand<DragEventArgs> CellDragLeaveCommand { get; private set; }
        public RelayCommand<RoutedEvent> BubbleTestCommand { get; private set; }
        public RelayCommand<string> CallUpMenuEnterPressedCommand { get; private set; }
        public RelayCommand<string> AssignDataSourceCommand { get; private set; }
        public RelayCommand<string> JumpToTimeCommand { get; private set; }
        public RelayCommand<string> GoToPresetCommand { get; private set; }
        public RelayCommand MaximizeCellCommand { get; private set; }
        public RelayCommand ExitMaximizedCellCommand { get; private set; }
        public RelayCommand<string> InvalidateDuplicateNumberCommand { get; private set; }
        public RelayCommand<string> DismissNotificationCommand { get; private set; }
        public RelayCommand<double> ParentCellViewSizeChangedCommand { get;  private set; }
        public RelayCommand CallUpCameraSelectedCommand { get; private set; }

        #endregion

        #region IDragSource methods

        public virtual bool CanStartDrag(FrameworkElement source)
        {
            // A video cell with no overlay never starts a drag, and one with no playback scrubber
            // starts immediately, skipping the retrim-tab and PTZ checks further down.
            if (source is VideoCellView)
            {
                var cell = (VideoCellView) source;
                if (cell.OverlayPanel.Overlay == null)
                {
                    return false;
                }

                var scrubber = cell.FindVisualChildren<PlaybackScrubberV2>().FirstOrDefault();
                if (scrubber == null)
                {
                    return true;
                }

                var position = Mouse.GetPosition(scrubber);
                // The position is relative to the scrubber's top-left corner, so any Y from 40
                // units above the scrubber downwards refuses the drag; e.g. Y = -12 returns false,
                // while Y = -60 falls through to the retrim and PTZ checks.
                if (position.Y >= -40)
                {
                    return false;
                }
            }

            if (ParentTabViewModel is RetrimTabViewModel)
            {
                Log.Debug("Cancelling drag start inside retrim tab.");
                return false;
            }

            //-if active cell is in PTZ mode (PTZ or DPTZ), can't drag there
            if (IsPtzStatus)
            {
                //user wants to move as cell as long as the Alt-key is down
                if (!Keyboard.IsKeyDown(Key.LeftAlt) && !Keyboard.IsKeyDown(Key.RightAlt))
                {
                    return false;
                }
            }

            
            return true;
        }

        public object GetDragObject(FrameworkElement source)
        {
            return this;
        }

        public Type GetDragObjectType()
        {
            return typeof(CellViewModelBase);
        }

        /// <summary>
        /// Called by the drag machinery when the drag ends; newDropWindowCoords gives the placement
        /// for a new window when nothing accepted the drop.
        /// </summary>
        public void DragCompleted(DragDropEffects result, IDataObject dragObject, Rect newDropWindowCoords)
        {
            // Only a drag without a drop target opens a new window.
            if (result != DragDropEffects.None)
                return;

            var clonedCell = this as VideoCellViewModelBase;
            // A cell in a sequence or alarm-sequence tab is not moved out of its tab; only its
            // current data source is opened in a new tab window, and nothing happens when the cell
            // has no data source.
            if (clonedCell != null && this.IsPartOfSequenceTab(this))
            {
                if (clonedCell.DataSource != null)
                {
                    Messenger.Default.Send(new NewTabWindowMessage()
                    {
                        DataSources = new List<IDataSourceStartInfo> {
                            new DataSourceStartInfo(clonedCell.DataSource.ID)
                        }
                    });
                }
                return;
            }

            //-if this cell is fullscreen, un-fullscreen it 
            if (IsMaximizedCellActivated)
            {
                ExitMaximizedCellCommand.Execute(null);
            }

            //-send a message to the tabmanager 
            Messenger.Default.Send(new NewTabWindowMessage()
            {
                Placement = newDropWindowCoords,
                ExistingCell = this,
                SourceTrigger = LaunchContentSourceTriggerType.DRAG_AND_DROP,
            });
        }
        #endregion

        public IRemoteMonitorService RemoteMonitorService { get; protected set; }

        /// <summary>
        /// The dispatcher that should be used to access this view model if the current dispatcher will potentially become
        /// a dangling context.  E.g. inter-thread communication that needs to scheduled from a background thread or via
        /// and async await.
        /// </summary>
        public IDispatcher Dispatcher { get; set; }

        #region Input Behaviors
        
        public CellInputMode LastInputMode
        {
            get => _lastInputMode;
            set
            {
                if (Set(ref _lastInputMode, value))
                {
                    Log.Debug(string.Format("InputMode : {0}", _lastInputMode));
                }
            }
        }

        /// <summary>
        /// Indicates whether or not a load operation has succeeded. See <see cref="IsLoading"/> as well.
        /// </summary>
        public bool IsLoaded
        {
            get { return _isLoaded; }
            protected set
            {
                // Set returns false when the value did not change, so IsLoadedChanged only runs on
                // an actual transition.
                if (!Set(ref _isLoaded, value)) return;

                IsLoadedChanged();
            }
        }

        /// <summary>
        /// Callback triggered right after <see cref="IsLoaded"/> changes.
        /// </summary>
        protected virtual void IsLoadedChanged()
        {
        }

        /// <summary>
        /// Indicates whether a cell is in the process of trying to load its data to screen
        /// </summary>
        public virtual bool IsLoading
        {
            // The base class never reports loading and ignores assignments; subclasses that load
            // asynchronously override both accessors, and LoadLastViewedCamera relies on the
            // getter.
            get { return false; }
            set { }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                Set(ref _isSelected, value);
            }
        }

        /// <summary>
        /// Cell is the target for a drag and drop operation
        /// </summary>
        public bool IsDropTarget
        {
            get { return _isDropTarget; }
            set
            {
                Set(ref _isDropTarget, value);
            }
        }

        public bool WantsJoystickOrKeyboardInput
        {
            get { return _wantsJoystickOrKeyboardInput; }
            set
            {
                // Unlike the other flags this setter raises PropertyChanged even when the value is
                // unchanged; AllowNavigation returns its negation.
                _wantsJoystickOrKeyboardInput = value;
                NotifyPropertyChanged("WantsJoystickOrKeyboardInput");
            }
        }
        #endregion
        
        public bool IsCellCallUpDialogVisible
        {
            // Computed from the dialog's own overlay flag; CellCallUpDialog_PropertyChanged
            // re-raises it whenever the dialog reports that flag changed.
            get => CellCallUpDialog != null && CellCallUpDialog.IsCellCallUpOverlayVisible;
        }

        public bool IsCellCallUpMonitorSelected
        {
            get => CellCallUpDialog != null && !string.IsNullOrEmpty(CellCallUpDialog.MonitorNumber);
        }

        public CellCallUpDialog CellCallUpDialog
        {
            get => _cellCallUpDialog;
            set
            {
                // Swapping dialogs moves the PropertyChanged subscription from the old dialog to
                // the new one; the remove before the add keeps a handler from being attached twice
                // if the same dialog was subscribed elsewhere.
                if (value != _cellCallUpDialog)
                {
                    if (_cellCallUpDialog != null)
                    {
                        _cellCallUpDialog.PropertyChanged -= CellCallUpDialog_PropertyChanged;
                    }

                    _cellCallUpDialog = value;

                    if (_cellCallUpDialog != null)
                    {
                        _cellCallUpDialog.PropertyChanged -= CellCallUpDialog_PropertyChanged;
                        _cellCallUpDialog.PropertyChanged += CellCallUpDialog_PropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Indicates that the cell hover controls will be visible for a cell
        /// </summary>
        public virtual bool IsCellHoverControlsVisible
        {
            get { return _isCellHoverControlsVisible; }
            set
            {
                Set(ref _isCellHoverControlsVisible, value);
            }
        }

        /// <summary>
        /// Indicates that the cell can be used in Shared Display Mode, thus changing the behavior of clicks, right clicks, and duals.
        /// </summary>
        public bool IsSharedDisplayMode
        {
            get { return _isSharedDisplayMode; }
            set {
                _isSharedDisplayMode = value;
                NotifyPropertyChanged("IsSharedDisplayMode");
            }
        }

        private void CellCallUpDialog_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(nameof(CellCallUpDialog.IsCellCallUpOverlayVisible)))
            {
                NotifyPropertyChanged(nameof(IsCellCallUpDialogVisible));

                // When the overlay closes after this cell opened it, one
                // UpdateCellCallUpDialogMessage with UseSelected set goes to every cell in the
                // same window, which each pass to ParentDetail.SetCellCallUpDialog.
                if (!IsCellCallUpDialogVisible && _shouldResetCellCallUpDialog)
                {
                    _shouldResetCellCallUpDialog = false;

                    Messenger.Default.Send<UpdateCellCallUpDialogMessage>(
                        new UpdateCellCallUpDialogMessage(null, true),
                        GetTabMessageToken());
                }
            }
            else if (e.PropertyName.Equals(nameof(CellCallUpDialog.MonitorNumber)))
            {
                NotifyPropertyChanged(nameof(IsCellCallUpMonitorSelected));
            }
        }
        
        /// <summary>
        /// Sets the current camera PTZ status (fixed camera, ptz, dptz, attached)
        /// </summary>
        /// <see cref="CameraPtzStatus"/>
        public CameraPtzStatus Status
        {
            get { return _status; }
            set
            {
                // OnStatusChanged runs only when the PTZ status actually changes, and IsPtzStatus,
                // IsInPtzMode and IsPhysicalPTZMode all derive from this value.
                if (Set(ref _status, value))
                {
                    OnStatusChanged();
                }
            }
        }

        /// <summary>
        /// Most cells have a definition object which provides a description for the cell's placement within a layout. Examples
        /// would be row/column position, x/y coordinates, points, etc.
        /// </summary>
        public ISerCellDefinition CellDefinition
        {
            get { return _cellDefinition; }
            set { Set(ref _cellDefinition, value); }
        }

        /// <summary>
        /// All cells have cell info, which is an object that stores rendering details for a cell.
        /// </summary>
        public ISerCell CellInfo
        {
            get { return _cellInfo; }
            set { Set(ref _cellInfo, value); }
        }

        public ICellParentTabViewModel ParentTabViewModel
        {
            get { return _parentTabViewModel; }
            set
            {
                // A new parent tab means a possibly different layout, so CellLocationChanged runs
                // with the new tab's CurrentLayout, or null when the cell is detached.
                if (_parentTabViewModel != value)
                {
                    _parentTabViewModel = value;
                    CellLocationChanged(_parentTabViewModel?.CurrentLayout);

                    NotifyPropertyChanged("ParentTabViewModel");
                    NotifyPropertyChanged(nameof(IsTabTypeVideo));
                }
            }
        }

        /// <summary>
        /// Sets/Gets a reference to the data model for the window that we're rendered in.
        /// </summary>
        public ICellParentDetail ParentDetail
        {
            get { return _parentDetail; }
            set
            {
                if (Set(ref _parentDetail, value))
                {
                    NotifyPropertyChanged(nameof(IsTabTypeVideo));
                }
            }
        }

        public bool IsTabTypeVideo
        {
            get
            {
                var parentTab = ParentTabViewModel;
                if (parentTab == null)
                    return false;
                // Reads TabDefinition without a null check, so any parent tab is expected to carry
                // a definition.
                return parentTab.TabDefinition.TabType == TabType.VIDEO;
            }
        }

        public IList<CellAlarmModel> Alarms
        {
            get { return _alarms; }
            set
            {
                // Compares list references, not contents; assigning a new list with the same
                // alarms still counts as a change and shifts the old list into PreviousAlarms.
                if (_alarms != value) // Do not invoke this property when the list did not change 
                {
                    PreviousAlarms = _alarms;
                    _alarms = value;
                    NotifyPropertyChanged("Alarms");
                    NotifyPropertyChanged("IsAlarm");
                }
            }
        }

        public IList<CellAlarmModel> PreviousAlarms
        {
            get { return _previousAlarms; }
            set
            {
                if (_previousAlarms != value)
                {
                    _previousAlarms = value;
                    NotifyPropertyChanged("PreviousAlarms");
                }
            }
        }

        public bool IsAlarm
        {
            get { return Alarms != null && Alarms.Count > 0; }
        }

        /// <summary>
        /// indicates whether the cell is maximized within its tab
        /// </summary>
        public bool IsMaximizedCellActivated
        {
            get { return _isMaximizedCellActivated; }
            set
            {
                Set(ref _isMaximizedCellActivated, value);
                // Raised even when Set found no change, because CanExecuteMaximizeCellCommand
                // reads this flag when the tab layout is ONE.
                MaximizeCellCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// indicates whether the refresh button is used in maximized cell to refresh/restart live video
        /// </summary>
        public bool IsMaximizedCellRefreshActivated { get; set; }

        public ObservableCollection<string> Notifications
        {
            get { return _notifications; }
        }

        /// <summary>
        /// reference to the Tucson 'factory' - currently some cells can have 1-to-many Tucson factories
        /// </summary>
        public ITucsonController TucsonController
        {
            get { return _tucsonController; }
            protected set
            {
                // Captured before Set overwrites the field, so subclasses receive the outgoing
                // controller to unwire.
                var oldTucson = _tucsonController; // grab hold of the old value, since we can't change the set method

                if (Set(ref _tucsonController, value))
                {
                    OnTucsonControllerChanged(oldTucson);
                }
            }
        }

        /// <summary>
        /// Invoked right after a new Tucson controller has been swapped in, allowing subclasses to callback and wire/unwire
        /// subscribers as needed.
        /// </summary>
        /// <param name="fromOldValue">The Tucson controller that is being replaced, or null if this is the first controller.</param>
        protected virtual void OnTucsonControllerChanged(ITucsonController fromOldValue)
        {
        }

        /// <summary>
        /// provides a backdoor to the playback manager
        /// </summary>
        public IPlaybackManager PlaybackManager
        {
            get
            {
                // Created lazily on first read, and only for cells implementing ICanDoPlayback;
                // once IsCleanedUp is set no new manager is created, so the getter returns null
                // for a cleaned-up cell that never had one.
                if (_playbackManager == null 
                    && this is ICanDoPlayback
                    && !IsCleanedUp)
                {
                    _playbackManager = _playbackManagerFactory.Get(this as ICanDoPlayback, PlaybackManagerType.SINGLE_CELL);
                }

                return _playbackManager;
            }
        }

        public ISyncPlaybackManager SyncPlaybackManager
        {
            get
            {
                // Keyed by the parent tab's id string, so cells in one tab share the factory's
                // sync manager; the property-changed notice fires only on the read that first
                // obtains it.
                if (_syncPlaybackManager == null && ParentTabViewModel != null && ParentTabViewModel.TabViewModelId != Guid.Empty && !IsCleanedUp)
                {
                    _syncPlaybackManager = _playbackManagerFactory.Get(ParentTabViewModel.TabViewModelId.ToString(), PlaybackManagerType.SYNC_PLAYBACK);
                    NotifyPropertyChanged(nameof(SyncPlaybackManager));
                }

                return _syncPlaybackManager;
            }
        }

        public virtual bool HasRecordings { get { return false; } }

        public virtual bool IsPresetAvailable { get { return false; } }

        public void ResetSyncPlaybackManager()
        {
            // Drops the cached sync manager so the next read asks the factory again, keyed by
            // whatever tab is then the parent.
            _syncPlaybackManager = null;
        }

        #region CellCallUpDialog Properties

        public ObservableCollection<ISerDataSource> CallUpCameras { get { return _callUpCameras; } }

        private ISerDataSource _selectedCallUpCamera;
        public ISerDataSource SelectedCallUpCamera
        {
            get { return _selectedCallUpCamera; }
            set
            {
                Set(ref _selectedCallUpCamera, value);
            }
        }

        /// <summary>
        /// True when the configuration uses multiple sites; the filter predicate and the comparer
        /// then take the system name into account.
        /// </summary>
        public bool ShowSystemNames
        {
            get { return _loginManager.ConfigurationModel.UseMultipleSites; }
        }
        
        private string _callUpCameraFilterText = null;
        public string CallUpCameraFilterText
        {
            get { return _callUpCameraFilterText; }
            set { Set(ref _callUpCameraFilterText, value); }
        }

        /// <summary>
        /// Sets the filter to use when cycling through CallUpCameras datatemplate.
        /// </summary>
        public Func<object, bool> CallUpCameraFilter { get { return CallUpCameraFilterPredicate; } }

        private void ExecuteInvalidateDuplicateNumberCommand(string number)
        {
            // Suppressed while this cell itself is focusing the combo box; otherwise the list is
            // rebuilt only when a pick list is currently showing.
            if (_suppressInvalidateDuplicateNumberCommand)
                return;

            if (CallUpCameras.Count > 0)
            {
                ShowMatchingCallUpCameras(number);
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the pick list for cameraNumber, or for the supplied datasources, keeping the
        /// previous selection if its ID is still present; fewer than two matches leave the list
        /// empty and the drop-down closed.
        /// </summary>
        public void ShowMatchingCallUpCameras(string cameraNumber, List<ISerDataSource> datasources = null)
        {
            ISerDataSource prevSelectedCallupCamera = SelectedCallUpCamera;
            ISerDataSource matchedSelectedCallupCamera = null;

            // Selection and filter are cleared before the list changes, so a selection bound to
            // the combo box never points at an entry that is about to be removed.
            SelectedCallUpCamera = null;
            CallUpCameraFilterText = null;

            List<ISerDataSource> matchingDatasources = datasources ?? RetrieveDataSourcesForCameraNumber(cameraNumber);

            Log.Debug(string.Format("{0} cameras matched number \"{1}\".", matchingDatasources.Count, cameraNumber));

            CallUpCameras.Clear();
            // Example: typing "12" against cameras 12, 120 and 1205 lists all three, because the
            // lookup matches by number prefix; a single match adds nothing here.
            if (matchingDatasources.Count > 1)
            {
                foreach (ISerDataSource datasource in matchingDatasources)
                {
                    CallUpCameras.Add(datasource);

                    // find the one that matches our previously selected datasource
                    if (matchedSelectedCallupCamera == null
                        && string.Equals(prevSelectedCallupCamera?.ID, datasource.ID))
                    {
                        matchedSelectedCallupCamera = datasource;
                    }
                }
            }

            // if we found a match to our currently selected datasource, choose that one. 
            if (matchedSelectedCallupCamera != null)
            {
                SelectedCallUpCamera = matchedSelectedCallupCamera;
            }

            /// Open the dropdown list...on the main thread.
            if (CallUpCameras.Count > 0)
            {
                // The combo box is a UI element, so focusing and opening it are queued on the
                // cell's dispatcher at Input priority.
                DispatcherWrapper.InvokeAsync(() =>
                {
                    var comboBox = CellCallUpDialog?.duplicateNumberComboBox;
                    if (comboBox != null)
                    {
                        _suppressInvalidateDuplicateNumberCommand = true;
                        try
                        {
                            Keyboard.Focus(comboBox);
                            comboBox.IsDropDownOpen = true;
                        }
                        finally
                        {
                            _suppressInvalidateDuplicateNumberCommand = false;
                        }
                    }
                }, Dispatcher.UnderlyingDispatcher, DispatcherPriority.Input, true);
            }
        }

        /// <summary>
        /// Predicate for the CollectionViewSource that filters camera list.
        /// </summary>
        private bool CallUpCameraFilterPredicate(object arg)
        {
            // Used as the collection view's filter for the pick list; an empty filter text accepts
            // every data source, and non-data-source items are always rejected.
            var datasource = arg as ISerDataSource;
            if (datasource == null)
            {
                return false;
            }

            if (String.IsNullOrEmpty(CallUpCameraFilterText))
            {
                return true;
            }

            // Matching is a case-insensitive substring test; with multiple sites a camera "Lobby"
            // on system "North" is tested as "north lobby", so the filter "h lo" matches it.
            var filterText = CallUpCameraFilterText.ToLower();
            var name = datasource.Name?.ToLower();

            if (ShowSystemNames)
            {
                name = string.Format("{0} {1}", datasource.SystemName?.ToLower(), name);
            }

            if (name != null && name.Contains(filterText))
            {
                return true;
            }

            return false;
        }

        public Task ShowCellCallUpDialog(Key key = Key.None)
        {
            return ShowCellCallUpDialog(key, CallUpDialogMode.CameraCallUp);
        }



        /// <summary>
        /// Token under which messages to cells of the same window are sent and received; it is null
        /// while the cell has no parent detail.
        /// </summary>
        protected object GetTabMessageToken()
        {
            if (ParentDetail == null)
                return null;

            return ParentDetail.ParentWindowMessengerToken;
        }

        private void ReceiveUpdateCellCallUpDialogMessage(UpdateCellCallUpDialogMessage message)
        {
            // Cells with an open cell call-up dialog is responsible
            // for switching their open/closed status when an
            // other cell's call-up dialog becomes open (or closed)

            var useParent = CellCallUpDialogParentDesire.UseSelected;

            // UseSelected leaves the choice to the parent detail; otherwise the cell named in the
            // message asks for the dialog and every other cell declines it.
            if (!message.UseSelected)
            {
                useParent = (message.ViewModel == this) 
                          ? CellCallUpDialogParentDesire.WantsCellCallUpDialog
                          : CellCallUpDialogParentDesire.DoesNotWantCellCallUpDialog;
            }

            ParentDetail.SetCellCallUpDialog(true, useParent);
        }
        
        /// <summary>
        /// The dialog state is checked before queuing and again on the dispatcher, since it may
        /// have been shown or removed in between; a veto or an already-showing dialog yields a
        /// completed task.
        /// </summary>
        public virtual Task ShowCellCallUpDialog(Key key, CallUpDialogMode callUpMode)
        {
            if (CellCallUpDialog != null 
                && !CellCallUpDialog.IsShowing 
                && OnPerformingUserPlaybackAction(UserPlaybackAction.CellCallupOpened))
            {
                return Dispatcher.InvokeAsync(() =>
                {
                    if (CellCallUpDialog != null && !CellCallUpDialog.IsShowing)
                    {
                        CellCallUpDialog.Show(key, callUpMode);
                        _shouldResetCellCallUpDialog = true;
                        NotifyPropertyChanged(nameof(IsCellCallUpDialogVisible));
                    }
                });
            }

            return Task.CompletedTask;
        }

        public void HideCellCallUpDialog()
        {
            // Selection and filter are cleared on the calling thread; emptying the bound list and
            // hiding the dialog are queued on the dispatcher.
            SelectedCallUpCamera = null;
            CallUpCameraFilterText = null;

            Dispatcher.InvokeAsync(() =>
            {
                CallUpCameras.Clear();
                CellCallUpDialog?.Hide();
            });
        }

        private void ShowCellCallUpDialogWarning(string msg)
        {
            Dispatcher.InvokeAsync(() =>
            {
                CellCallUpDialog?.ShowWarningMessage(msg);
            });
        }

        /// <summary>
        /// Reads the number from the dialog's text box on the dispatcher, because that box is a UI
        /// element; nothing happens while the dialog is hidden.
        /// </summary>
        public void AssignCameraFromDialog()
        {
            if (!IsCellCallUpDialogVisible) return;

            Dispatcher.InvokeAsync(() =>
            {
                ExecuteAssignCameraCommand(CellCallUpDialog.cellCallUpNumberTextBox.Text);
            });
        }

        /// <param name="presetNumber">
        /// When trigger preset is accessed via the callup dialog, the dialog passes
        /// the preset value, which differs from the approach for multi-live view.
        /// </param>
        public virtual void GoToPresetFromDialog(string presetNumber = "")
        {
        }

        public void JumpToTimeFromCallUpDialog()
        {
            if (!IsCellCallUpDialogVisible) return;

            Dispatcher.InvokeAsync(() =>
            {
                ExecuteJumpToTimeCommand(CellCallUpDialog.cellCallUpNumberTextBox.Text);
            });
        }

        /// <summary>
        /// Turns up to four digits into a time of day on the current date: "930" becomes "0930",
        /// then "09:30"; "7" becomes "00:07". Input longer than four characters, or "2560" giving
        /// "25:60", returns null.
        /// </summary>
        private DateTime? ConvertStringToDateTime(string value)
        {
            if (string.IsNullOrEmpty(value))
                return null;

            if (value.Length > 4)
                return null;

            value = value.PadLeft(4, '0');
            value = value.Insert(2, ":");

            DateTime time;
            if (DateTime.TryParseExact(value, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                return time;
            }

            return null;
        }

        private void ExecuteCallUpMenuEnterPressedCommand(string number)
        {
            if (CellCallUpDialog == null) return;

            // Enter dispatches by dialog mode: camera numbers are assigned, preset numbers
            // triggered, and in jump-to-time mode Enter does nothing here, since jumping goes
            // through JumpToTimeCommand; an unknown mode throws.
            var mode = CellCallUpDialog.CallUpMode;

            switch (mode)
            {
                case CallUpDialogMode.CameraCallUp:
                    ExecuteAssignCameraCommand(number);
                    break;

                case CallUpDialogMode.TriggerPreset:
                    ExecuteGoToPresetCommand(number);
                    break;

                case CallUpDialogMode.JumpToTime:
                    break;

                default:
                    throw new ArgumentOutOfRangeException($"Unknown value: {mode}");
            }

        }

        private void ExecuteCallUpCameraSelectedCommand()
        {
            // Uses the picked camera's number text, so choosing an entry from the pick list runs
            // the same assignment path as typing that number.
            var datasourceNumber = SelectedCallUpCamera?.Number?.ToString();

            Log.Debug($@"User selected camera {datasourceNumber}: ""{SelectedCallUpCamera?.Name}""");

            if (!String.IsNullOrEmpty(datasourceNumber))
            {
                ExecuteAssignCameraCommand(datasourceNumber);
            }
        }

        private void ExecuteAssignCameraCommand(string number)
        {
            // With a monitor number filled in, the camera goes to that monitor instead of this
            // cell; without one it is loaded here, fire-and-forget through RunAsync.
            if (!string.IsNullOrEmpty(this.CellCallUpDialog.MonitorNumber))
            {
                // True when the selected camera's number starts with the typed text; e.g. camera
                // 123 selected and "12" typed lets an ambiguous "12" go straight to the monitor
                // instead of reopening the pick list.
                bool matchesSelectedCamera = SelectedCallUpCamera?.Number?.ToString().StartsWith(number) == true;

                if (IsAmbiguousCameraId(number) && !matchesSelectedCamera)
                {
                    ShowMatchingCallUpCameras(number); // The user wants to disambiguate things
                }
                else
                {
                    MonitorSend(this.CellCallUpDialog.MonitorNumber, this.CellCallUpDialog.CellNumber, number);
                }
            }
            else
            {
                ExecuteAssignCamera(number).RunAsync();
            }
        }

        private void ResetCallUpCameras()
        {
            SelectedCallUpCamera = null;
            CallUpCameras.Clear();
        }

        /// <summary>
        /// Resolves a typed number to one streamable data source and loads it through the parent
        /// tab. Empty text, no match, a non-streamable match or an exception shows a warning and
        /// clears the pick list; "0" with no match disconnects the cell instead.
        /// </summary>
        private async Task ExecuteAssignCamera(string cameraId)
        {
            if (string.IsNullOrEmpty(cameraId))
            {
                ShowCellCallUpDialogWarning(PhoenixStrings.DataSourceNotFound);
                ResetCallUpCameras();
                return;
            }

            Log.Debug($"Begin assigning datasource, ID={cameraId}.");

            try
            {
                // Prefix matching, so "12" also returns 120 and 1205; the first candidate is used
                // when only one comes back.
                var candidateDatasources = RetrieveDataSourcesForCameraNumber(cameraId);

                var result = candidateDatasources.FirstOrDefault();
                /// Exit early if there are no valid datasources to assign
                if (result == null)
                {
                    // Disconnect this cell when 0 entered
                    if (cameraId.Equals("0"))
                    {
                        if (OnPerformingUserPlaybackAction(UserPlaybackAction.AssigningCellDataSource))
                        {
                            ExecuteDisconnectCommand().RunAsync();
                            HideCellCallUpDialog();
                        }
                    }
                    else
                    {
                        ShowCellCallUpDialogWarning(PhoenixStrings.DataSourceNotFound);
                        ResetCallUpCameras();
                    }

                    return;
                }

                /// If more than one datasource share this id
                if (candidateDatasources.Count > 1)
                {
                    // Example: candidates 12 and 120 for "12" resolve to 12 because exactly one
                    // number equals the text; two cameras both numbered 12 stay ambiguous and fall
                    // to the selection check.
                    var exactMatches = candidateDatasources.Where(ds => cameraId.Equals(ds.Number.ToString()));
                    if (exactMatches.Count() == 1)
                    {
                        result = exactMatches.First();
                    }
                    else
                    {
                        /// Prefer the already-selected datasource if we have that
                        if (SelectedCallUpCamera?.Number?.ToString().StartsWith(cameraId) == true
                            && candidateDatasources.Contains(SelectedCallUpCamera))
                        {
                            result = SelectedCallUpCamera;
                        }
                        else
                        {
                            // Still ambiguous. Show all candidates
                            ShowMatchingCallUpCameras(cameraId, candidateDatasources);
                            return;
                        }
                    }
                }

                /// Exit early if datasource is not streamable
                if (!result.IsStreamable())
                {
                    ShowCellCallUpDialogWarning(PhoenixStrings.DataSourceNotAvailable);
                    ResetCallUpCameras();
                    return;
                }

                // The dialog is hidden before the same-source check, so re-entering the camera
                // already shown closes the dialog without reloading it.
                HideCellCallUpDialog();

                /// Don't group sync when assigning datasource number same as current.
                /// This is to avoid extra scrubber loading issues when rapidly clicking same datasource repeatedly.
                if (CellInfo.DataSourceID == result.ID)
                {
                    return;
                }

                // The tab's playback capabilities may refuse the assignment; then the cell keeps
                // its current source and the dialog stays hidden.
                if (OnPerformingUserPlaybackAction(UserPlaybackAction.AssigningCellDataSource))
                {
                    var parameter = new LoadVideoParameter(result, this);
                    await ParentTabViewModel.LoadVideo(parameter);
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
                ShowCellCallUpDialogWarning(PhoenixStrings.DataSourceNotFound);
                ResetCallUpCameras();
            }
        }

        public virtual async Task ExecuteDisconnectCommand()
        {
            // The base cell has nothing to disconnect; subclasses that show a data source override
            // this, and the "0" call-up path relies on it.
            await Task.FromResult(false);
        }

        private void ExecuteGoToPresetCommand(string presetNumber)
        {
            GoToPresetFromDialog(presetNumber);
        }

        /// <summary>
        /// Jumps playback to a typed time of day on the date of the current playback position.
        /// Non-video cells, invalid times and future times show warnings; the seek itself can be
        /// vetoed.
        /// </summary>
        private void ExecuteJumpToTimeCommand(string time)
        {
            if (string.IsNullOrEmpty(time))
                return;

            try
            {
                var cell = this as VideoCellViewModelBase;
                if (cell == null)
                {
                    ShowCellCallUpDialogWarning(PhoenixStrings.DataSourceNotExist);
                    return;
                }

                var optionalTime = ConvertStringToDateTime(time);
                if (!optionalTime.HasValue)
                {
                    ShowCellCallUpDialogWarning(PhoenixStrings.TimeIsNotValid);
                    return;
                }

                // Copy of the parsed time, which carries the current date; it stands in for the
                // playback position in live view and whenever reading the position throws.
                DateTime currentTime = new DateTime(optionalTime.Value.Year, optionalTime.Value.Month,
                    optionalTime.Value.Day, optionalTime.Value.Hour, optionalTime.Value.Minute, optionalTime.Value.Second, optionalTime.Value.Millisecond, optionalTime.Value.Kind);
                DateTime currentPosTime;

                try
                {
                    // The position comes from the sync manager when sync playback is triggered and
                    // active, from the single-cell manager during single playback, and otherwise
                    // from the typed time.
                    if (cell.CellPlaybackHelper.HasSyncPlaybackTriggered() && cell.CellPlaybackHelper.IsSyncPlaybackActive())
                    {
                        currentPosTime = SyncPlaybackManager.Position.ToLocalTime();
                    }
                    else 
                    {
                        if (cell.CellPlaybackHelper.IsSinglePlaybackActive())
                        {
                            currentPosTime = PlaybackManager.Position.ToLocalTime();
                        }
                        else    //For Live case
                        {
                            currentPosTime = currentTime;
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.DebugException(e);
                    currentPosTime = currentTime;
                }

                // Keeps the date of the current position and replaces only the time of day; e.g.
                // position at 14:00 on some day plus "930" seeks to 09:30 on that same day.
                DateTime futureTime = new DateTime(currentPosTime.Year, currentPosTime.Month, currentPosTime.Day,
                    optionalTime.Value.Hour, optionalTime.Value.Minute, optionalTime.Value.Second, optionalTime.Value.Millisecond, optionalTime.Value.Kind);

                // In live view the date is today, so typing "2359" at noon lands in the future and
                // is refused.
                if (futureTime > DateTime.Now)
                {
                    ShowCellCallUpDialogWarning(PhoenixStrings.CantJumpToTheFuture);
                    return;
                }

                if (!OnPerformingUserPlaybackAction(UserPlaybackAction.Seek))
                {
                    return;
                }

                // The seek target follows HasSyncPlaybackTriggered alone, even where the position
                // above was read from the single-cell manager; the time is converted to UTC for
                // both managers.
                if (cell.CellPlaybackHelper.HasSyncPlaybackTriggered())
                {
                    cell.SyncPlaybackManager.JumpToTime(futureTime.ToUniversalTime());
                    CollaborationWatcher.OnCollaborationAction(nameof(ExecuteJumpToTimeCommand));
                }
                else
                {
                    cell.PlaybackManager.JumpToTime(futureTime.ToUniversalTime());
                    CollaborationWatcher.OnCollaborationAction(nameof(ExecuteJumpToTimeCommand));
                }

                HideCellCallUpDialog();
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
        }

        /// <summary>
        /// Looks for an exact number match. An entry of "0" with no match returns null without a
        /// warning, since it may be the start of a longer number; MonitorSend then treats 0 as
        /// clearing the monitor cell.
        /// </summary>
        private ISerDataSource RetrieveDataSourceForCameraNumber(string cameraId)
        {
            int cameraNumber = Convert.ToInt32(cameraId);
            var ds = _securityManager.Repository.LastDataSourceRequestResults?.FirstOrDefault(ds2 => ds2.Number == cameraNumber);
            
            if (ds == null)
            {
                // Don't error when typing zero, because this could be a partial number
                if (cameraNumber != 0)
                {
                    ShowCellCallUpDialogWarning(PhoenixStrings.DataSourceNotFound);
                    ResetCallUpCameras();
                }

                return null;
            }

            return ds;
        }

        /// <summary>
        /// True only when two or more data sources share exactly this number; Take(2) stops
        /// scanning once a second match is found. Non-numeric or out-of-range text makes
        /// Convert.ToInt32 throw, which is caught and reported as not ambiguous.
        /// </summary>
        public bool IsAmbiguousCameraId(string cameraId)
        {
            if (string.IsNullOrEmpty(cameraId))
            {
                return false;
            }

            try
            {
                int cameraNumber = Convert.ToInt32(cameraId);
                var ds = _securityManager.Repository.LastDataSourceRequestResults?.Where(ds2 => ds2.Number == cameraNumber).Take(2);
            
                if (ds?.Count() > 1)
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Matches by the start of each data source's number text, so "12" finds 12, 120 and 1234.
        /// </summary>
        public List<ISerDataSource> RetrieveDataSourcesForCameraNumber(string cameraId)
        {
            if (string.IsNullOrEmpty(cameraId))
            {
                return new List<ISerDataSource>();
            }

            // Returns an empty list when the repository has no request results yet. Results are
            // ordered by name.
            return _securityManager.Repository.LastDataSourceRequestResults?
                .Where(ds => ds.Number.ToString().StartsWith(cameraId))
                .OrderBy(ds => ds.Name)
                .ToList() ?? new List<ISerDataSource>();
        }

        /// <summary>
        /// Orders by system name first when multiple sites are in use, then by camera name, using
        /// culture-sensitive String.Compare.
        /// </summary>
        private int CallUpCameraComparer(ISerDataSource camA, ISerDataSource camB)
        {
            if (_loginManager.ConfigurationModel.UseMultipleSites)
            {
                int siteCompareResult = String.Compare(camA.SystemName, camB.SystemName);

                if (siteCompareResult != 0)
                {
                    return siteCompareResult;
                }
            }

            return String.Compare(camA.Name, camB.Name);
        }

        /// <summary>
        /// Pushes a camera to a monitor cell. Unparseable cell numbers default to cell 1;
        /// unparseable camera text becomes -1, meaning "send what this cell shows", and 0 with no
        /// match clears the monitor cell.
        /// </summary>
        private void MonitorSend(string monitorNumber, string cellNumber, string cameraNumber)
        {
            int cNumber;
            if(!int.TryParse(cellNumber, out cNumber))
            {
                cNumber = 1;
            }

            int mNumber;
            ISerDataSource cameraToSend = null;
            ISerPlaybackState playbackState = null;

            int cellCameraId;
            if (!int.TryParse(cameraNumber, out cellCameraId))
            {
                cellCameraId = -1;
            }

            string cameraIdToSend;
            // The cell's own data source is sent along with its playback state, so the monitor can
            // follow speed and position; a paused cell sends no state, so the monitor receives the
            // camera alone.
            if (cellCameraId == -1) // cell background in multi-live view is selected
            {
                cameraToSend = null;
                var viewModel = this as VideoCellViewModelBase;
                if (viewModel != null)
                {
                    cameraToSend = viewModel.DataSource;
                    playbackState = viewModel.GetCurrentPlaybackManager().GetPlaybackState();
                    if (playbackState.VcrMode == VcrMode.PAUSED)
                    {
                        playbackState = null;
                    }
                }
            }
            else
            {
                // Same narrowing as ExecuteAssignCamera: a single candidate, then a unique exact
                // number, then the current selection; anything still unresolved falls back to the
                // exact-number lookup, which warns when nothing matches.
                var candidateDatasources = RetrieveDataSourcesForCameraNumber(cameraNumber);

                if (candidateDatasources.Count == 1)
                {
                    cameraToSend = candidateDatasources.First();
                }
                else if (candidateDatasources.Count > 1)
                {
                    var exactMatches = candidateDatasources.Where(ds => cameraNumber.Equals(ds.Number.ToString()));
                    if (exactMatches.Count() == 1)
                    {
                        cameraToSend = exactMatches.First();
                    }
                    else
                    {
                        /// Prefer the already-selected datasource if we have that
                        if (SelectedCallUpCamera?.Number?.ToString().StartsWith(cameraNumber) == true
                            && candidateDatasources.Contains(SelectedCallUpCamera))
                        {
                            cameraToSend = SelectedCallUpCamera;
                        }
                    }
                }

                if(cameraToSend == null)
                {
                    cameraToSend = RetrieveDataSourceForCameraNumber(cameraNumber);
                }
            }
            if (cameraToSend != null)
            {
                cameraIdToSend = cameraToSend.ID;
            }
            else if (cellCameraId == 0)
            {
                cameraIdToSend = null;
            }
            else
            {
                ShowCellCallUpDialogWarning(PhoenixStrings.DataSourceNotFound);
                ResetCallUpCameras();
                return;
            }

            // Only reached with a non-empty monitor number from the dialog; int.Parse throws on
            // text that is not a number.
            mNumber = int.Parse(monitorNumber);

            // Local monitors take the unparsed cell number text and a UTC timestamp string, while
            // remote monitors take the parsed cell number and the speed cast to int.
            if (_monitorManager.LocalMonitorService.IsLocalMonitor(mNumber))
            {
                var workstationId = _loginManager.GetWorkstationId();
                var timestamp = playbackState != null ? playbackState.Timestamp.ToUtcString() : null;

                _monitorManager.LocalMonitorService.HandleModifyCellAsync(
                        workstationId,
                        cellNumber,
                        null,
                        mNumber,
                        null,
                        cameraIdToSend,
                        playbackState?.Speed.ToString(),
                        timestamp,
                        true);
            }
            else
            {
                if (playbackState != null)
                {
                    RemoteMonitorService.PushDatasourceToMonitor(mNumber, cNumber, cameraIdToSend, (int)playbackState.Speed, playbackState.Timestamp);
                }
                else
                {
                    RemoteMonitorService.PushDatasourceToMonitor(mNumber, cNumber, cameraIdToSend);
                }
            }

            HideCellCallUpDialog();
        }

        /// <summary>
        /// Called by subclasses to determine if the cell should automatically go into PTZ mode
        /// when a user drops a PTZ camera into the cell.
        /// </summary>
        internal bool ShouldDataSourceStartInPtzMode(ISerDataSource newDataSource)
        {
            // A PTZ camera starts in PTZ mode only when the user preference allows it and the cell
            // is not tied to synchronized playback.
            if(newDataSource == null ||
               !newDataSource.IsPTZ ||
               !_workspaceManager.UserPreferences.IsAutomaticPTZModeEnabled)
            {
                return false;
            }

            var cellSyncHandler = this as ICanDoPlayback;

            // Cells that implement ICanDoPlayback check group membership through their own sync
            // manager; other cells check auto-sync on the base manager, and only if one was
            // already obtained.
            if (cellSyncHandler?.SyncPlaybackManager != null)
            {
                if (cellSyncHandler.SyncPlaybackManager.IsMemberOfSyncPlaybackGroup(cellSyncHandler))
                {
                    return false;
                }
            }
            else
            {
                if (_syncPlaybackManager != null && SyncPlaybackManager.IsAutoSyncModeEnabled)
                {
                    return false;
                }
            }

            return true;
        }
        #region Functions

        protected bool CanExecuteExitMaximizedCellCommand()
        {
            return IsMaximizedCellActivated;
        }

        /// <summary>
        /// Determines if the current cell can become maximized.
        /// </summary>
        /// <returns>False if the current cell is in a preview tab of one cell. Otherwise returns true.</returns>
        protected bool CanExecuteMaximizeCellCommand()
        {
            // Exact type comparison: the placeholder empty cell can never be maximized.
            if(this.GetType() == typeof(EmptyCellViewModel))
            {
                return false;
            }

            // Retrim window
            if (ParentDetail != null && ParentDetail.ParentWindow is ExportRetrimWindow)
            {
                return false;
            }

            var parentTab = ParentTabViewModel;
            // In a one-cell layout there is nothing to maximize over, but a cell that is already
            // maximized still passes so it can be restored.
            if (parentTab == null || (parentTab.CurrentLayout.ID == LayoutType.ONE.ToString() && !IsMaximizedCellActivated))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Maximizing toggles, so exiting simply calls the maximize path again; subclasses may
        /// override to add steps.
        /// </summary>
        protected virtual void ExecuteExitMaximizedCellCommand()
        {
            ExecuteMaximizeCellCommand();
        }

        protected void ExecuteMaximizeCellCommand()
        {
            MaximizeCell();
        }

        /// <summary>
        /// Toggles this cell's maximized state within its tab, after the same layout checks as the
        /// command guard; isUserAction false skips the playback veto.
        /// </summary>
        protected virtual void MaximizeCell(bool isUserAction = true)
        {
            if (ParentDetail == null)
            {
                return;
            }
            var parentTab = ParentTabViewModel;
            if (parentTab == null)
            {
                return;
            }
            if (parentTab.CurrentLayout.ID == LayoutType.ONE.ToString() && !IsMaximizedCellActivated)
            {
                return;
            }

            if (isUserAction && !OnPerformingUserPlaybackAction(UserPlaybackAction.MaximizingCell))
            {
                return;
            }

            // A tab holds at most one maximized cell: any other maximized cell, matched by cell
            // id, is restored first.
            CellViewModelBase otherMaximizedCell = parentTab.CellViewModels.FirstOrDefault(c => c.IsMaximizedCellActivated && c.CellInfo.Id != this.CellInfo.Id);
            if (otherMaximizedCell != null)
            {
                otherMaximizedCell.IsMaximizedCellActivated = false;
                parentTab.CellMaximizedInfo = null;
            }

            // The field is tested instead of the property, so maximizing does not create a sync
            // manager just to back up its state.
            if (_syncPlaybackManager != null)
            {
                SyncPlaybackManager.BackupSyncPlaybackState(true);
            }
            if (IsMaximizedCellActivated)
            {

                IsMaximizedCellActivated = false;
                parentTab.CellMaximizedInfo = null;
            }
            else
            {
                IsMaximizedCellActivated = true;

                //-send message to parent tabmodel that has an activated cell
                parentTab.CellMaximizedInfo = new CellMaximizedModel { MaximizedCellViewModel = this };
            }

            // The message uses the parent tab as its token, so only listeners registered for that
            // tab receive it.
            Messenger.Default.Send(new CellMaximizedChangeMessage(IsMaximizedCellActivated), parentTab);
        }

        #endregion

        #region Drag & drop methods

        /// <summary>
        /// Sets the drop highlight and the effect shown. The tab's veto is checked first, launch
        /// content is copied, and a dragged cell is moved; other data is left unhandled for other
        /// handlers.
        /// </summary>
        private void CellBase_DragEnter(DragEventArgs e)
        {
            var tab = ParentTabViewModel;
            if (tab != null && !tab.CanDrop(e.Data))
            {
                IsDropTarget = false;
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
            else if (e.IsValidLaunchContent())
            {
                // indicate that this is a valid drop
                IsDropTarget = true;
                e.Effects = DragDropEffects.Copy;
                e.Handled = true;
            }
            else if (e.Data.GetDataPresent(typeof(CellViewModelBase)))
            {
                // indicate that this is a valid drop
                IsDropTarget = true;
                e.Effects = DragDropEffects.Move;
                e.Handled = true;
            }
            else
            {
                IsDropTarget = false;
            }
        }

        private void CellBase_DragLeave(DragEventArgs e)
        {
            // Only clears a highlight this cell set, leaving the event unhandled when the cell was
            // never a target.
            if (IsDropTarget)
            {
                IsDropTarget = false;
                e.Handled = true;
            }
        }
        #endregion

        public virtual bool AllowNavigation()
        {
            return !WantsJoystickOrKeyboardInput;
        }

        /// <summary>
        /// The base cell ignores joystick input; the completed task lets callers await every cell
        /// alike.
        /// </summary>
        public virtual Task HandleJoystickData(int x, int y, int z, int u)
        {
            return Task.FromResult(0);
        }

        public void ToggleFullscreen()
        {
            MaximizeCellCommand.Execute(null);
        }


        /// <summary>
        /// Reloads the cell's previously viewed data source, unless a load is in progress or the
        /// tab forbids changing cells.
        /// </summary>
        public void LoadLastViewedCamera()
        {
            if (IsLoading)
            {
                Log.Info("Load aborted. Cell is still loading from a previous request.");
                return;
            }

            if (CanChangeSources())
            {
                LastCamera();
            }
        }

        /// <summary>
        /// Indicates whether the cell is able to search for and load a datasource, via either call-up or command line arg.
        /// Subclasses should override to add conditions.
        /// </summary>
        public virtual bool CanChangeSources()
        {
            if (ParentTabViewModel != null && !ParentTabViewModel.UserCanChangeCells)
            {
                return false;
            }

            return true;
        }

        private void LastCamera()
        {
            // Nothing happens when the cell has no previous data source ID or that ID is not among
            // the repository's last request results.
            var previouslyViewedDataSourceId = CellInfo.PreviousDataSourceID;

            if (previouslyViewedDataSourceId == null)
            {
                return;
            }

            var datasource = _securityManager.Repository.LastDataSourceRequestResults.FirstOrDefault(ds => ds.ID == previouslyViewedDataSourceId);

            if (datasource == null)
            {
                return;
            }

            if (OnPerformingUserPlaybackAction(UserPlaybackAction.AssigningCellDataSource))
            {
                var parameter = new LoadVideoParameter(datasource, this, true, null, IsSelected);
                ParentTabViewModel.LoadVideo(parameter);
            }
        }
        #region Notification Panel

        /// <summary>
        /// Called once from the constructor, after the blanket unregister, to create the
        /// notification commands and subscribe to cell notification messages.
        /// </summary>
        public void NotificationPanel()
        {
            ParentCellViewSizeChangedCommand = new RelayCommand<double>(ExecuteParentCellViewSizeChangedCommand);
            DismissNotificationCommand = new RelayCommand<string>(ExecuteDismissNotificationCommand);
           
            Messenger.Default.Register<DisplayCellNotificationMessage>(this, DisplayCellNotificationMessageReceived);
        }

        public virtual void ExceptionCellNotificationConverter(Exception ex)
        {
        }

        #region NotificationCloseTimer
        private void initializeNotificationCloseTimer(string messageToDelete)
        {
            // AutoReset false makes the timer fire once; its Elapsed handler runs on a thread-pool
            // thread, removes the message and then disposes the timer.
            System.Timers.Timer notificationCloseTimer = new System.Timers.Timer(NOTIFICATION_DISMISS_TIME)
            {
                AutoReset = false
            };

            notificationCloseTimer.Elapsed += (s, e) =>
            {
                ExecuteDismissNotificationCommand(messageToDelete);
                notificationCloseTimer.Dispose();
            };

            notificationCloseTimer.Start();
        }
        #endregion

        public void DisplayCellNotificationMessageReceived(DisplayCellNotificationMessage displayCellNotificationMessage)
        {
            if (displayCellNotificationMessage == null)
            {
                return;
            }

            bool messageIsForThisCell = false;
            // A message with an empty cell id targets whichever cell is selected; otherwise it
            // targets the cell whose CellInfo id matches.
            if (displayCellNotificationMessage.CellId == Guid.Empty)
            {
                if (IsSelected)
                {
                    messageIsForThisCell = true;
                }
            }
            else if (CellInfo.Id == displayCellNotificationMessage.CellId)
            {
                messageIsForThisCell = true;
            }

            // Text already shown is not added again and does not restart a timer; new text goes to
            // the top of the list through the dispatcher and is removed after the dismiss time.
            if (messageIsForThisCell && !Notifications.Contains(displayCellNotificationMessage.NotificationText))
            {
                Dispatcher.Dispatch(() =>
                {
                    Notifications.Insert(0, displayCellNotificationMessage.NotificationText); //Add to top of Notifications to account for DataSourceCant_Stream
                });

                //Starts a timer to delete a message from Notification Panel
                initializeNotificationCloseTimer(displayCellNotificationMessage.NotificationText);
            }
        }

        /// <summary>
        /// Uses the same targeting rule as the display handler: empty cell id means the selected
        /// cell, otherwise the matching cell id.
        /// </summary>
        public void RemoveCellNotificationMessageReceived(RemoveCellNotificationMessage removeCellNotificationMessage)
        {
            if (removeCellNotificationMessage == null)
            {
                return;
            }

            bool messageIsForThisCell = false;
            if (removeCellNotificationMessage.CellId == Guid.Empty)
            {
                if (IsSelected)
                {
                    messageIsForThisCell = true;
                }
            }
            else if (CellInfo.Id == removeCellNotificationMessage.CellId)
            {
                messageIsForThisCell = true;
            }

            if (messageIsForThisCell && Notifications.Contains(removeCellNotificationMessage.NotificationText))
            {
                Notifications.Remove(removeCellNotificationMessage.NotificationText);
            }
        }

        protected virtual void AdjustForCellViewSizeChanged(double parentCellViewWidth)
        {
            /// No - op
        }

        private void ExecuteParentCellViewSizeChangedCommand(double parentCellViewWidth)
        {
            AdjustForCellViewSizeChanged(parentCellViewWidth);
        }

        /// <summary>
        /// Removing text that is not in the list does nothing; the extra notification is raised for
        /// bindings that watch the property rather than the collection.
        /// </summary>
        private void ExecuteDismissNotificationCommand(string notificationMessage)
        {
            Notifications.Remove(notificationMessage);
            NotifyPropertyChanged("Notifications");
        }
        #endregion
        #region PTZ input behaviors

        /// <summary>
        /// Indicates whether this camera's CameraPtzStatus is either PTZ or Digital PTZ and the
        /// CellViewModel is in PTZ input mode.
        /// </summary>
        /// <see cref="IsPtzStatus"/>
        public bool IsInPtzMode { get { return IsPtzStatus && LastInputMode == CellInputMode.PtzInputMode; } }
        

        /// <summary>
        /// indicates whether a cell is active in a ptz mode (which includes physical and digital PTZ))
        /// </summary>
        public bool IsPtzStatus
        {
            // Counts both physical and digital PTZ, regardless of input mode; IsInPtzMode
            // additionally requires PTZ input mode.
            get { return Status == CameraPtzStatus.PTZ || Status == CameraPtzStatus.DigitalPTZ; }
        }

        /// <summary>
        /// indicates whether a cell is active in a ptz mode (currenlty is physical PTZ only)
        /// </summary>
        public bool IsPhysicalPTZMode()
        {
            // Narrower than IsInPtzMode: digital PTZ is excluded.
            return (Status == CameraPtzStatus.PTZ) && (LastInputMode == CellInputMode.PtzInputMode);
        }

        #endregion
        #region Collaboration
        public BindingCollaborationWatcher CollaborationWatcher { get; }

        #endregion

        protected virtual void OnStatusChanged()
        {
        }

        public virtual Task RestoreSyncPlaybackState()
        {
            return Task.FromResult(false);
        }

		/// <summary>
		/// Initialize playback manager timers.
		/// </summary>
		public virtual void InitializePlaybackManagerTimers()
        {
        }

        /// <summary>
        /// A null data source is ignored. Plugin cells are not loaded in place; the shutdown
        /// manager is asked to close the plugin with the data source passed along.
        /// </summary>
        public async Task LoadDataSource(ISerDataSource dataSource, StorageSource dataStorageSource = StorageSource.AUTO)
        {
            if(dataSource == null)
            {
                return;
            }

            if (this is PluginCellViewModel)
            {
                await ViewModelLocator.Container.Resolve<IShutdownManager>().RequestClose(this, dataSource);
            }
            else
            {
                var parameter = new LoadVideoParameter(dataSource, this);
                await ParentTabViewModel.LoadVideo(parameter);
            }
        }

        /// <summary>
        /// Throws ArgumentNullException when the id has no value; an id not found in the repository
        /// only logs a warning.
        /// </summary>
        public async Task LoadDataSourceAtTime(string dataSourceId, DateTime? time = null)
        {
            if (!dataSourceId.HasValue())
            {
                Log.Warn("The DataSource ID must be non-null");
                throw new ArgumentNullException("The DataSource ID must be non-null");
            }

            await LoadDataSourceAtTimeInternalAsync(dataSourceId, time);
        }

        private async Task LoadDataSourceAtTimeInternalAsync(string dataSourceId, DateTime? time)
        {
            if (this is PluginCellViewModel)
            {
                await ViewModelLocator.Container.Resolve<IShutdownManager>().RequestClose(this, dataSourceId, time);
            }
            else
            {
                var datasource =
                    _securityManager.Repository.LastDataSourceRequestResults.FirstOrDefault(ds => ds.ID == dataSourceId);
                if (datasource != null)
                {
                    var parameter = new LoadVideoParameter(datasource, this, true, time, IsSelected);
                    await ParentTabViewModel.LoadVideo(parameter);
                }
                else
                {
                    Log.Warn($"Could not find datasource with ID {dataSourceId}");
                }
            }
        }

        public async Task LoadCellContentAsync()
        {
            try
            {
                await _cellLoader.Load();
            }
            catch(Exception e)
            {
                Log.WarnException(e);
                OnCellLoadFailure();
            }
        }

        /// <summary>
        /// Invoked immediately after a failed cell content load
        /// </summary>
        protected virtual void OnCellLoadFailure()
        {
        }

        protected internal virtual Task LoadCellContentAsyncInternal(CancellationToken cancelToken)
        {
            // The flag is set before the monitor message goes out, and exceptions while building
            // that message are only logged, so the cell counts as loaded either way.
            IsLoaded = true;

            try
            {
                if (CellDefinition != null)
                {
                    // Monitor cell numbers are one-based: a cell at Index 0 is reported as cell 1.
                    Messenger.Default.Send(new UpdateMonitorCellDataSourceMessage(ParentTabViewModel,
                                                                                  CellInfo?.DataSourceID,
                                                                                  (int)CellDefinition.Index + 1));
                }
                else
                {
                    Log.Debug(
                        "Unable to send UpdateMonitorCellDataSourceMessage as CellDefinition is null");
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Unload failures are logged and never rethrown, and OnCellLoadFailure is not called for
        /// them.
        /// </summary>
        public async Task UnloadCellContentAsync(bool unloadAll = true)
        {
            try
            {
                await _cellLoader.Unload(unloadAll);
            }
            catch(Exception e)
            {
                Log.Error("The cell could not unload. Not good.", e);
            }
        }

        /// <summary>
        /// The base hook only clears IsLoaded and hands back a delegate that does nothing.
        /// </summary>
        protected internal virtual Task<Func<Task>> UnloadCellContentAsyncInternal(bool unloadAll)
        {
            IsLoaded = false;

            return Task.FromResult<Func<Task>>(() => Task.CompletedTask);
        }

        /// <summary>Whether the cell holds a plugin that must be asked before it closes.</summary>
        public bool HasPlugin() => this is ICanShutdown canShutdown && canShutdown.HasPlugin;

        /// <summary>
        /// Returns false instead of throwing. With allowRetry the reload runs once more without
        /// retry; if that also fails, it is the retry that calls OnCellLoadFailure, so the hook
        /// runs once.
        /// </summary>
        public async Task<bool> ReloadCellContentAsync(Func<Task> doInBetween = null, bool unloadAll = true, bool allowRetry = false)
        {
            try
            {
                // A null callback becomes a no-op so the loader always has something to run; the
                // retry reuses this same delegate.
                doInBetween = doInBetween ?? (() => Task.CompletedTask);

                await _cellLoader.Reload(doInBetween, unloadAll);
                return true;
            }
            catch (Exception e)
            {
                Log.WarnException(e);
                if (allowRetry)
                {
                    // One more try; the retry itself is not retried.
                    return await ReloadCellContentAsync(doInBetween, unloadAll);
                }
                OnCellLoadFailure();
                return false;
            }
        }
        #endregion

        #region Cleanup

        /// <summary>
        /// Clearing ParentDetail first raises the property change that drops the call-up dialog
        /// subscription; the blanket unregister then removes every remaining Messenger
        /// registration.
        /// </summary>
        public override void Cleanup()
        {
            ParentDetail = null;

            if (CellCallUpDialog != null)
            {
                CellCallUpDialog.PropertyChanged -= CellCallUpDialog_PropertyChanged;
            }
            CellCallUpDialog = null;

            IsSelected = false;

            Messenger.Default.Unregister(this);
            
            base.Cleanup();
        }

        /// <summary>
        /// Disposes the loader, logging any failure, and then sets IsCleanedUp, which stops
        /// PlaybackManager and SyncPlaybackManager from creating new managers.
        /// </summary>
        protected void OnBeforeCleanup()
        {
            try
            {
                _cellLoader.Dispose();
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
            IsCleanedUp = true;
        }

        #endregion
        /// <summary>
        /// Re-raises CellDefinition so bindings recompute the cell's position in the new layout.
        /// </summary>
        public virtual void CellLocationChanged(ISerCellGridDefinition newLayout)
        {
            NotifyPropertyChanged("CellDefinition");
            // Maximize reads the tab's layout; MvvmLight 5's RelayCommand is told, the CommandManager does not ask it again.
            MaximizeCellCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Callback invoked just after a new CellViewModelBase replaces the old one. See <see cref="ParentTabViewModel"/> for details.
        /// </summary>
        public virtual void RaiseSwappedEvent()
        {
            // The delegate is copied first so a handler removed concurrently cannot be called
            // after the null check.
            EventHandler handler = SwappedEventHandler;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        #region cached user preferences
        
        private void ReceiveUserPreferencesChangedMessage(UserPreferenceChangedMessage msg)
        {
            UserPreferencesChangedHandler(msg);
        }

        /// <summary>
        /// Descendant classes can override this method to handle reception of the
        /// setting change messages. (i.e. a change in AutoDetectHd)
        /// </summary>
        /// <param name="msg"></param>
        protected virtual void UserPreferencesChangedHandler(UserPreferenceChangedMessage msg)
        {
            // Audio preference changes are acted on only by the selected cell; the values are
            // unboxed directly, so each must arrive as the expected type.
            if(msg.UserPreferenceName.Equals("AutoPlayAudioOption"))
            {
                if(IsSelected)
                {
                    var autoPlayAudioOption = (AutoPlayAudioOptions)msg.UserPreferenceValue;
                    HandleAutoPlayAudioPreferenceChange(autoPlayAudioOption);
                }
            }
            else if(msg.UserPreferenceName.Equals("AutoStartAudio"))
            {
                // Only turning AutoStartAudio on triggers anything, and then the current
                // AutoPlayAudioOption from the user preferences is applied.
                if (IsSelected && (bool)msg.UserPreferenceValue && _workspaceManager.UserPreferences != null)
                {
                    HandleAutoPlayAudioPreferenceChange(_workspaceManager.UserPreferences.AutoPlayAudioOption);
                }
            }
        }

        protected virtual void HandleAutoPlayAudioPreferenceChange(AutoPlayAudioOptions autoPlayAudioOption)
        {
            // Only MUTE_ALL_CELLS is handled in the base class; subclasses override for the other
            // options.
            if (autoPlayAudioOption == AutoPlayAudioOptions.MUTE_ALL_CELLS)
            {
                Messenger.Default.Send(new MuteAllMessage(Guid.Empty)); // Empty guid because every cell should mute
            }
        }
        #endregion

        #region Misc

        public virtual bool OnPerformingUserPlaybackAction(UserPlaybackAction action)
        {
            // Asks the selected tab's playback capabilities whether this cell may perform the
            // action; any missing link before Capabilities yields null, which counts as
            // permission.
            var f = ParentDetail?.ContainerViewModel?.SelectedTabViewModel?.Capabilities.Playback.OnPerformingUserPlaybackAction(this, action);

            return f ?? true;
        }

        /// <summary>
        /// Checks the given cell rather than this one; true when its tab runs a sequence or
        /// alarm-sequence mode.
        /// </summary>
        public bool IsPartOfSequenceTab(CellViewModelBase cell)
        {
            if ((cell?.ParentTabViewModel?.TabModeViewModel as SequenceTabModeViewModel) != null ||
                (cell?.ParentTabViewModel?.TabModeViewModel as AlarmSequenceTabModeViewModel) != null)
            {
                return true;
            }

            return false;
        }

        public string GetTooltip(string tooltip = "")
        {
            // Only the dialog's trigger-preset button gets a tooltip, and only when a preset is
            // available; every other name returns an empty string.
            if (CellCallUpDialog != null && tooltip.Equals(CellCallUpDialog.TriggerPresetButton.Name))
            {
                return GetTooltipForTrigerPressetButton();
            }

            return string.Empty;
        }

        protected virtual string GetTooltipForTrigerPressetButton()
        {
            if (!IsPresetAvailable)
                return string.Empty;
            return PhoenixStrings.CellCallUpTriggerPresetToolTip;
        }
        #endregion

    }
}
