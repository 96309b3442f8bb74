/*
 * Backs an information panel for one data source by loading its statuses, tags, system name,
 * viewing users, storages, linked data sources and an optional thumbnail. Each loader is async,
 * and the constructor fires them all and forgets them when autoLoadData is true. While IsOpen is
 * true, one-shot timers reload the thumbnail and the viewers after each successful load. Streaming
 * and event messages collapse into one queued item, which a half-second delayer hands to
 * ProcessQueue to refresh the embedded device and then the statuses. Closing stops both timers and
 * unregisters from the default messenger, and Cleanup also drops any queued item and stops the
 * delayer.
 */
using Dranetia.Phoenix.Common.Components.TagSelector;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Interfaces.Devices;
using Dranetia.Phoenix.Interfaces.Tooltip;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.Cell.Ptz.LinkedPtz;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Prime.User;
using UserModel = Dranetia.Phoenix.UI.Prime.User.UserModel;
using Dranetia.Phoenix.UI.Tags;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Workspace;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Timer = System.Timers.Timer;


namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    /// <summary>
    /// View model for one data source's info panel, with state split between loaded collections,
    /// refresh timers and a single-slot message queue.
    /// </summary>
    public class DataSourceInfoViewModel : SeViewModelBase
    {
        /// <summary>
        /// Wait after a successful snapshot before the next thumbnail load; timers are one-shot, so
        /// the real period is this plus the time the snapshot takes.
        /// </summary>
        private static readonly TimeSpan THUMBNAIL_REFRESH_INTERVAL = TimeSpan.FromSeconds(2);
        /// <summary>
        /// Wait after a successful viewer load before LoadUsersViewing runs again, again measured
        /// from the end of the previous load.
        /// </summary>
        private static readonly TimeSpan USERS_VIEWING_REFRESH_INTERVAL = TimeSpan.FromSeconds(15);

        private string _errorMessage;
        private BitmapSource _thumbnail;
        private bool _loadingThumbnail;
        private bool _open;
        private bool _isLoadingUsersViewing;
        private bool _isLoadingLinkedDataSources;
        private bool _thumbnailVisible;
        private bool _multipleUsersViewing;

        /// <summary>
        /// Each collection is created with the constructor's dispatcher and exposed as an
        /// ObservableCollection through Tags, Statuses and DataStorages.
        /// </summary>
        private readonly SynchronizedObservableCollection<TagModel> _tags;
        private readonly SynchronizedObservableCollection<DataSourceInfoStatusModel> _statuses;
        private readonly SynchronizedObservableCollection<DataStorageModel> _dataStorages;

        /// <summary>
        /// One-shot timer for the next thumbnail load; it is null whenever no refresh is pending,
        /// and StartRefreshTimer and StopRefreshTimer replace and dispose it through a ref
        /// parameter.
        /// </summary>
        private Timer _thumbnailRefreshTimer;

        /// <summary>
        /// One-shot timer that runs LoadUsersViewing, managed the same way as the thumbnail timer.
        /// </summary>
        private Timer _sessionsRefreshTimer;

        private readonly bool _hideThumbnail;

        // 3.0 Services:
        private readonly ILoginManager _loginManager;
        private readonly ISecurityManager _securityManager;
        private readonly IDispatcher _dispatcher;
        /// <summary>
        /// Null before the first load and whenever the data source returns no multiview.
        /// </summary>
        private IReadOnlyCollection<UserModel> _usersViewing;
        /// <summary>
        /// Both flags are set when a loader starts and cleared only when the source yields nothing.
        /// IsOpenChanged therefore resumes only refreshes that still have something to show.
        /// </summary>
        private bool _restartThumbnailRefreshTimerOnOpen;
        private bool _restartUsersViewingRefreshTimerOnOpen;
        private readonly IDrareDorManager _drareDorManager;

        private readonly ILinkedPtzManager _linkedPtzManager;
        private readonly LaunchAssociatedVideoHelper _launchAssociatedVideoHelper;

        public RelayCommand LaunchDataSourceCommand { get; private set; }
        public RelayCommand<object> OnboardCameraStorageCommand { get; private set; }
        public AsyncDelegateCommand OpenDrareDorCommand { get; }

        public RelayCommand OpenLinkedDataSourcesCommand { get; private set; }
        /// <summary>
        /// Delays and groups message-driven refreshes by half a second before ProcessQueue runs.
        /// </summary>
        private readonly IActionDelayer _refreshFromEventDelayer;

        private bool _isLoadingStatuses;
        /// <summary>
        /// Guards _queuedItem, _isProcessingQueuedEvent and LastProcessedItem, which message
        /// handlers and ProcessQueue runs read and write.
        /// </summary>
        private readonly object _processingQueueLock = new object();
        /// <summary>
        /// Holds only the latest message, so a newer one overwrites an unprocessed one and a burst
        /// of messages costs one refresh.
        /// </summary>
        private object _queuedItem;

        private bool _isProcessingQueuedEvent;
        private bool _eventHandlersRegistered;
        /// <summary>
        /// Null when the PTZ lock state is unknown or doesn't apply; a PTZ row appears in Statuses
        /// only when this has a value.
        /// </summary>
        private bool? _isPtzLocked;

        public DataSourceInfoViewModel(ISerDataSource dataSource,
            IWorkspaceManager workspaceManager,
            ILoginManager loginManager,
            IDispatcher dispatcher,
            ISecurityManager securityManager,
            IDrareDorManager drareDorManager,
            ISchedulerFactory schedulerFactory,
            IMessenger messenger,
            ILinkedPtzManager linkedPtzManager,
            LaunchAssociatedVideoHelper launchAssociatedVideoHelper,
            bool autoLoadData = true,
            bool hideThumbnail = false)
        {
            // The collections exist before any loader can run, because the loaders started below
            // write to them.
            _tags = SynchronizedObservableCollection<TagModel>.Create(dispatcher);
            _statuses = SynchronizedObservableCollection<DataSourceInfoStatusModel>.Create(dispatcher);
            _dataStorages = SynchronizedObservableCollection<DataStorageModel>.Create(dispatcher);

            DataSource = dataSource;
            _hideThumbnail = hideThumbnail;
            WorkspaceManager = workspaceManager;
            _loginManager = loginManager;
            _dispatcher = dispatcher;
            _securityManager = securityManager;
            _drareDorManager = drareDorManager;
            _linkedPtzManager = linkedPtzManager;
            _launchAssociatedVideoHelper = launchAssociatedVideoHelper;
            // Wrapper model of the data source, later passed to the linked PTZ manager to find
            // linked sources.
            DataSourceModel = new OccDataSourceModel(DataSource);

            ErrorMessage = null;

            LaunchDataSourceCommand = new RelayCommand(ExecuteLaunchDataSourceCommand, CanExecuteLaunchDataSourceCommand);
            OnboardCameraStorageCommand = new RelayCommand<object>(ExecuteOnboardCameraStorageCommand);
            OpenDrareDorCommand = new AsyncDelegateCommand(ExecuteOpenDrareDorCommand, CanExecuteOpenDrareDorCommand);
            OpenLinkedDataSourcesCommand = new RelayCommand(ExecuteOpenLinkedDataSourcesCommand, CanExecuteOpenLinkedDataSourcesCommand);
            // The delayer waits 0.5 seconds before running the last action given to it.
            _refreshFromEventDelayer = schedulerFactory.GetActionDelayer(TimeSpan.FromSeconds(0.5), true, true);

            SetAggregatedSiteTooltipText();

            // The data source ID is the registration token, so only streaming messages sent with
            // that ID reach this instance.
            messenger.Register<DataSourceIsStreamingMessage>(this, DataSource.ID, DataSourceIsStreamingMessageReceived);

            // When false, the caller must run the public loaders itself, and neither refresh timer
            // starts until a loader has succeeded.
            if (autoLoadData)
            {
                // All loaders start at once without waiting on each other; each one sets its own
                // loading flags and results.
                LoadStatuses()
                    .RunAsync();
                LoadTags()
                    .RunAsync();
                LoadSystemName()
                    .RunAsync();
                LoadUsersViewing()
                    .RunAsync();
                LoadDataStoragesDetail()
                    .RunAsync();
                LoadLinkedDataSources()
                    .RunAsync();

                // The thumbnail shows only when it isn't hidden, preferences exist and enable
                // thumbnails, and the source is live and can snapshot. For example, null
                // UserPreferences gives false, and LoadThumbnail is never started.
                ThumbnailVisible = !_hideThumbnail && workspaceManager.UserPreferences != null
                    && workspaceManager.UserPreferences.ShowThumbnailsInInfoPanels && DataSource.Live && DataSource.CanSnapShot();

                if (ThumbnailVisible)
                {
                    LoadThumbnail()
                        .RunAsync();
                }
            }
        }

        /// <summary>
        /// _isStreaming is the on-screen state recorded by the last LoadStatuses. Only a message
        /// that differs from it triggers a refresh, so repeated identical messages do nothing.
        /// </summary>
        private void DataSourceIsStreamingMessageReceived(DataSourceIsStreamingMessage msg)
        {
            if (_isStreaming != msg.IsStreaming)
            {
                CommonMessageReceived(msg);
            }
        }

        /// <summary>
        /// Registered on the default messenger only while the panel is open; see IsOpenChanged.
        /// </summary>
        internal void ReceivedEventReceivedMessage(EventReceivedMessage msg)
        {
            CommonMessageReceived(msg);
        }

        private void CommonMessageReceived(MessageBase msg)
        {
            // Messages that arrive while the panel is closed are dropped, not queued.
            if (!IsOpen)
            {
                return;
            }

            // The item is stored before the delayed call, so the refresh handles whichever message
            // is latest when the delayer fires.
            SetQueuedItem(msg);
            _refreshFromEventDelayer.Execute(() => { ProcessQueue().RunAsync(); });
        }

        private void SetQueuedItem(Object item)
        {
            lock (_processingQueueLock)
            {
                _queuedItem = item;
            }
        }

        internal object LastProcessedItem { get; private set; }

        /// <summary>
        /// Returns the item it handled, or null when another run is active or nothing is queued.
        /// The flag is tested and set under the lock, so only one run refreshes at a time.
        /// </summary>
        private async Task<object> ProcessQueue()
        {
            // lets wrap this all in a EX block since it is async fire and forget void style

            // get the next one to process, null if we are locked out
            object itemToProcess;
            lock (_processingQueueLock)
            {
                if (_isProcessingQueuedEvent)
                {
                    return null;
                }

                // Taking and clearing the slot in one step means a message that arrives during the
                // refresh lands in an empty slot, where the follow-up run in finally finds it.
                itemToProcess = Interlocked.Exchange(ref _queuedItem, null);
                if (itemToProcess == null)
                {
                    return null;
                }

                _isProcessingQueuedEvent = true;
            }

            try
            {
                // The device is refreshed first because LoadStatuses, through HandleDeviceStatus,
                // reads EmbeddedDevice.Status.
                await DataSource.RefreshEmbeddedDevice();
                await LoadStatuses();

                //data source info panel is updated, so let's mark this event as handled so an alert doesn't display.
                if (itemToProcess is EventReceivedMessage eventReceivedMessage)
                {
                    // Only event messages carry IsHandled; streaming messages pass through without
                    // it.
                    eventReceivedMessage.IsHandled = true;
                }
            }
            catch (AggregateException ex)
            {
                Log.Info("Call to update device failed.");
                // Returning true marks every inner exception as handled, so none is rethrown and
                // each one is logged.
                ex.Handle(e =>
                {
                    Log.InfoException(e);
                    return true;
                });
            }
            catch (Exception ex)
            {
                Log.InfoException(ex);
            }
            finally
            {
                object queuedItem;
                // The flag is cleared and the slot read under the same lock, so a message that
                // arrives just as the refresh ends is not missed. For example, three messages
                // during one refresh lead to one extra run for the last of them.
                lock (_processingQueueLock)
                {
                    _isProcessingQueuedEvent = false;
                    queuedItem = _queuedItem;
                    LastProcessedItem = itemToProcess;
                }

                if (queuedItem != null)
                {
#pragma warning disable 4014 // Fire and forget execution
                    ProcessQueue()
                        .RunAsync();
#pragma warning restore 4014 // Fire and forget execution
                }
            }

            // Callers that await this can compare the result with LastProcessedItem; null means
            // nothing was processed.
            return itemToProcess;
        }

        private string _systemName;

        public string SystemName
        {
            get => _systemName;
            set => Set(ref _systemName, value);
        }

        /// <summary>
        /// Sets the tooltip only for aggregated sources; other sources leave the property at its
        /// default.
        /// </summary>
        private void SetAggregatedSiteTooltipText()
        {
            //this is for aggregated config which is otherwise hidden
            if (DataSource != null && DataSource.IsAggregated)
            {
                // An aggregated source without a member formats the tooltip with an empty name.
                var memberName = DataSource?.Member?.Name ?? string.Empty;

                CameraFromAggregatedSiteTooltipText = string.Format(PhoenixStrings.CameraFromAggregatedSiteTooltip, memberName);
            }
        }

        private string _cameraFromAggregatedSiteTooltipText;
        public string CameraFromAggregatedSiteTooltipText
        {
            get => _cameraFromAggregatedSiteTooltipText;
            set => Set(ref _cameraFromAggregatedSiteTooltipText, value);
        }

        public ISerDataSource DataSource { get; }

        public OccDataSourceModel DataSourceModel { get; }

        /// <summary>
        /// Raises the change notification on every assignment, including an unchanged value.
        /// </summary>
        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                _errorMessage = value;
                NotifyPropertyChanged("ErrorMessage");
            }
        }

        public BitmapSource Thumbnail
        {
            get => _thumbnail;
            set
            {
                _thumbnail = value;
                NotifyPropertyChanged("Thumbnail");
            }
        }

        public bool LoadingThumbnail
        {
            get => _loadingThumbnail;
            set => Set(ref _loadingThumbnail, value);
        }

        public bool ThumbnailVisible
        {
            get => _thumbnailVisible;
            set
            {
                _thumbnailVisible = value;
                NotifyPropertyChanged("ThumbnailVisible");
            }
        }

        public IWorkspaceManager WorkspaceManager { get; }

        /// <summary>
        /// True while DataStorages is empty. Having no setter, it is re-announced by name from
        /// LoadDataStoragesDetail.
        /// </summary>
        public bool IsNoRecorderWarningVisible
        {
            get
            {
                if (DataStorages.Any())
                    return false;

                return true;
            }
        }

        public ObservableCollection<TagModel> Tags => _tags;

        public ObservableCollection<DataSourceInfoStatusModel> Statuses => _statuses;

        public ObservableCollection<DataStorageModel> DataStorages => _dataStorages;

        /// <summary>
        /// Timers stop before IsOpen is set to false, and IsOpen's setter repeats that work only if
        /// the panel was open. Clearing the queued item means a ProcessQueue run that still starts
        /// finds nothing and returns.
        /// </summary>
        public override void Cleanup()
        {
            Messenger.Default.Unregister(this);
            StopRefreshTimer(ref _thumbnailRefreshTimer);
            StopRefreshTimer(ref _sessionsRefreshTimer);
            IsOpen = false;
            Statuses.Clear();
            Tags.Clear();
            DataStorages.Clear();
            UsersViewing = null;
            Thumbnail = null;
            SetQueuedItem(null);
            _refreshFromEventDelayer.Stop();
            base.Cleanup();
        }

        // ################################# LOADERS / REFRESHERS

        public async Task LoadStatuses()
        {
            // A call made while another load is in progress returns at once instead of waiting, so
            // its await completes without rebuilding the statuses.
            if (_isLoadingStatuses)
            {
                return;
            }

            _isLoadingStatuses = true;

            try
            {
                // Also records the on-screen state that DataSourceIsStreamingMessageReceived
                // compares incoming messages against.
                _isStreaming = WorkspaceManager.OnScreenDataSourceManager.IsDataSourceOnScreen(DataSource.ID);

                // The list is rebuilt from scratch on each call: three fixed rows, an optional PTZ
                // row, then any device status rows.
                Statuses.Clear();

                // Compares against "Online" ignoring case; any other state, including null, shows
                // as offline.
                Statuses.Add(new DataSourceInfoStatusModel(PhoenixStrings.OnlineLabel, string.Compare(DataSource.State, "Online", true) == 0 ? ToolTipCameraStatus.OnlineStatus : ToolTipCameraStatus.OfflineStatus));
                Statuses.Add(new DataSourceInfoStatusModel(PhoenixStrings.OnScreenLabel, _isStreaming ? ToolTipCameraStatus.OnlineStatus : ToolTipCameraStatus.OfflineStatus));
                Statuses.Add(new DataSourceInfoStatusModel(PhoenixStrings.RecordingLabel, DataSource.Recording ? ToolTipCameraStatus.OnlineStatus : ToolTipCameraStatus.OfflineStatus));
                // The PTZ row is first added from the previously known state so it appears at
                // once, and is replaced only if the server's answer differs. For example, previous
                // true and now null removes the row and adds none; previous null and now false
                // adds a new offline row.
                var previousIsPtzLocked = _isPtzLocked;
                var ptzStatusModel = AddPtzLockedStatus();
                _isPtzLocked = await GetPtzLockedStatus();
                if (_isPtzLocked != previousIsPtzLocked)
                {
                    if (ptzStatusModel != null)
                    {
                        Statuses.Remove(ptzStatusModel);
                    }

                    ptzStatusModel = AddPtzLockedStatus();
                }

                // Device rows go after the fixed and PTZ rows.
                HandleDeviceStatus();
            }
            finally
            {
                _isLoadingStatuses = false;
            }
        }

        /// <summary>
        /// Adds a row only when the lock state is known, and returns the added row or null so the
        /// caller can remove it later.
        /// </summary>
        private DataSourceInfoStatusModel AddPtzLockedStatus()
        {
            DataSourceInfoStatusModel ptzStatusModel = null;

            if (_isPtzLocked != null)
            {
                ptzStatusModel = new DataSourceInfoStatusModel(PhoenixStrings.PtzLockedLabel, _isPtzLocked.Value ? ToolTipCameraStatus.OnlineStatus : ToolTipCameraStatus.OfflineStatus);
                this.Statuses.Add(ptzStatusModel);
            }

            return ptzStatusModel;
        }

        /// <summary>
        /// Skin and Webview devices, a missing controller, and Serenity, HTTP or cancellation
        /// failures all give null, which hides the PTZ row. Other exception types reach the caller
        /// of LoadStatuses.
        /// </summary>
        private async Task<bool?> GetPtzLockedStatus()
        {
            try
            {
                if(DataSource.DeviceInfo.DeviceType != StreamingDeviceType.Skin && DataSource.DeviceInfo.DeviceType != StreamingDeviceType.Webview )
                {
                    var ptzController = await DataSource.GetPtzControllerFromServer();
                    if (ptzController != null)
                    {
                        return ptzController.Locked;
                    }
                }                
            }
            catch (SerenityException ex)
            {
                Log.DebugException(ex);
            }
            catch (HttpRequestException ex)
            {
                Log.DebugException(ex);
            }
            catch (TaskCanceledException ex)
            {
                Log.DebugException(ex);
            }

            return null;
        }

        /// <summary>
        /// Nothing is added when the device reports Online among its statuses. Otherwise each
        /// status gets its own row; for example, two statuses add two rows after the fixed ones.
        /// </summary>
        private void HandleDeviceStatus()
        {
            if (DataSource == null || DataSource.EmbeddedDevice == null || DataSource.EmbeddedDevice.Status == null)
                return;

            if (DataSource.EmbeddedDevice.Status.Contains(DeviceStatus.Online))
                return;

            foreach (var status in DataSource.EmbeddedDevice.Status)
            {
                Statuses.Add(new DataSourceInfoStatusModel(status.GetUserFriendlyName(), status == DeviceStatus.Online ? ToolTipCameraStatus.Connecting : ToolTipCameraStatus.Offline));
            }
        }

        /// <summary>
        /// Clearing comes first, so if GetTags throws, the exception reaches the caller and the
        /// list stays empty without the placeholder.
        /// </summary>
        public async Task LoadTags()
        {
            Tags.Clear();

            var tags = await DataSource.GetTags();
            if (tags != null)
            {
                foreach (var tag in tags)
                {
                    Tags.Add(new OCCTagModel(tag));
                }
            }

            // A single placeholder tag stands in for an empty result, so the view always has at
            // least one entry after a completed load.
            if (Tags.Count == 0)
            {
                Tags.Add(new OCCTagModel { Name = PhoenixStrings.EmptyTagList, IsOwnedByAnotherUser = false });
            }
        }

        public async Task LoadThumbnail()
        {
            // An inconsistent ID hides the thumbnail and leaves the restart flag unset, so
            // reopening the panel won't resume refreshes for it.
            if (DataSource.IdInconsistent)
            {
                ThumbnailVisible = false;
                return;
            }

            // Set before loading so that reopening resumes refreshes, unless the snapshot below
            // comes back null.
            _restartThumbnailRefreshTimerOnOpen = true;

            // The loading indicator appears only on the first load; later refreshes keep the
            // previous image visible.
            if (Thumbnail == null)
            {
                LoadingThumbnail = true;
            }

            try
            {
                if (DataSource.Live && DataSource.CanSnapShot())
                {
                    // Shows the cached snapshot at once while the fresh one is fetched.
                    if (DataSource.LastSnapShot != null)
                    {
                        Thumbnail = DataSource.LastSnapShot;
                    }

                    // A null result hides the image and stops refreshes; any other result
                    // schedules the next load.
                    Thumbnail = await DataSource.SnapShot(150);
                    if (Thumbnail == null)
                    {
                        // Hide Thumbnail Image container
                        ThumbnailVisible = false;
                        _restartThumbnailRefreshTimerOnOpen = false;
                    }
                    else
                    {
                        // The next load is scheduled only if the panel is open, since
                        // StartRefreshTimer checks IsOpen.
                        ScheduleThumbnailRefresh();
                    }
                }
            }
            finally
            {
                // A frozen WPF bitmap can be read from threads other than the one that created it.
                if (Thumbnail != null)
                {
                    if (Thumbnail.IsFrozen == false && Thumbnail.CanFreeze)
                    {
                        Thumbnail.Freeze();
                    }
                }

                LoadingThumbnail = false;
            }
        }

        /// <summary>
        /// Uses the member already attached to the source, else fetches it. Failing that, it uses
        /// the source's own system name only in multi-site configurations, and otherwise clears the
        /// name.
        /// </summary>
        public async Task LoadSystemName()
        {
            if (DataSource.Member != null)
                SystemName = DataSource.Member.Name;
            else
            {
                var displayName = await DataSource.GetMember();
                if (displayName != null)
                    SystemName = displayName.Name;
                else if (_loginManager.ConfigurationModel.UseMultipleSites)
                    SystemName = DataSource.SystemName;
                else
                    SystemName = null;
            }
        }

        public async Task LoadDataStoragesDetail()
        {
            try
            {
                // The old list is cleared only after the fetch succeeds, so a failed fetch leaves
                // the previous storages in place.
                var storages = await DataSource.GetDataStoragesAsync(false);
                DataStorages.Clear();

                foreach (var dataStorage in storages)
                {
                    // Each storage's device is fetched in turn. A failure partway leaves the list
                    // partial, and the warning notification below is skipped.
                    var device = await dataStorage.GetDeviceAsync();
                    DataStorages.Add(new DataStorageModel(dataStorage, device));
                }
                NotifyPropertyChanged("IsNoRecorderWarningVisible");
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        private async Task LoadLinkedDataSources()
        {
            IsLoadingLinkedDataSources = true;

            try
            {
                var results = await _linkedPtzManager.GetLinkedDataSources(DataSourceModel);

                // An empty result is stored as null, so LinkedDataSources is either null or holds
                // at least one item, which is what enables the open command.
                if ((results?.Count ?? 0) > 0)
                {
                    LinkedDataSources = results;
                }
                else
                {
                    LinkedDataSources = null;
                }
            }
            finally
            {
                IsLoadingLinkedDataSources = false;
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the reload is sent back
        /// through the dispatcher.
        /// </summary>
        private void ScheduleThumbnailRefresh()
        {
            StartRefreshTimer(ref _thumbnailRefreshTimer, THUMBNAIL_REFRESH_INTERVAL, ()
                => _dispatcher.InvokeAsync(LoadThumbnail, DispatcherPriority.Normal));
        }

        /// <summary>
        /// Any existing timer is disposed first, and a new one is created only while the panel is
        /// open. AutoReset false makes it fire once, and the next run is scheduled again by the
        /// loader.
        /// </summary>
        private void StartRefreshTimer(ref Timer timer, TimeSpan interval, System.Action refreshAction)
        {
            StopRefreshTimer(ref timer);

            if (IsOpen)
            {
                timer = new Timer();
                timer.Interval = interval.TotalMilliseconds;
                timer.AutoReset = false;
                timer.Elapsed += (s, e) => refreshAction();
                timer.Start();
            }
        }

        /// <summary>
        /// Clears the caller's field through the ref parameter and returns whether there was a
        /// timer to stop.
        /// </summary>
        private bool StopRefreshTimer(ref Timer timer)
        {
            if (timer != null)
            {
                timer.Stop();
                timer.Dispose();
                timer = null;
                return true;
            }

            return false;
        }

        public IReadOnlyCollection<UserModel> UsersViewing
        {
            get => _usersViewing;
            set => Set(ref _usersViewing, value);
        }

        public bool MultipleUsersViewing
        {
            get => _multipleUsersViewing;
            set
            {
                _multipleUsersViewing = value;
                NotifyPropertyChanged("MultipleUsersViewing");
            }
        }

        /// <summary>
        /// Only a real change runs IsOpenChanged, and it runs before the change notification goes
        /// out.
        /// </summary>
        public bool IsOpen
        {
            get => _open;
            set
            {
                if (_open != value)
                {
                    _open = value;

                    IsOpenChanged();
                    NotifyPropertyChanged("IsOpen");
                }
            }
        }

        private void IsOpenChanged()
        {
            if (IsOpen)
            {
                // Refreshes restart only for loaders whose last run left their restart flag set.
                if (_restartThumbnailRefreshTimerOnOpen)
                {
                    ScheduleThumbnailRefresh();
                }

                if (_restartUsersViewingRefreshTimerOnOpen)
                {
                    ScheduleUsersViewingRefresh();
                }

                // The flag keeps the event handler from being registered twice across repeated
                // open calls.
                if (!_eventHandlersRegistered)
                {
                    Messenger.Default.Register<EventReceivedMessage>(this, this.ReceivedEventReceivedMessage);
                    _eventHandlersRegistered = true;
                }
            }
            else
            {
                StopRefreshTimer(ref _thumbnailRefreshTimer);
                StopRefreshTimer(ref _sessionsRefreshTimer);
                // Unregister(this) removes every default-messenger registration for this instance.
                Messenger.Default.Unregister(this);
                _eventHandlersRegistered = false;
            }
        }

        // ######################## ACTIONS ####################
        private bool CanExecuteLaunchDataSourceCommand()
        {
            // The launch button is enabled only when the source can stream.
            return DataSource.IsStreamable();
        }

        private void ExecuteLaunchDataSourceCommand()
        {
            WorkspaceManager.LoadCellSourceInNextAvailableCell(DataSource, LaunchContentSourceTriggerType.BUTTON_CLICK);
        }

        private bool CanExecuteOpenDrareDorCommand()
        {
            // Requires the external app to exist and a data source to be set.
            return _drareDorManager.AppExists && DataSource != null;
        }

        private async Task ExecuteOpenDrareDorCommand()
        {
            if (DataSource != null)
            {
                await _drareDorManager.Open(DataSource);
            }
        }

        private void ExecuteOnboardCameraStorageCommand(object obj)
        {
            WorkspaceManager.LoadInvestigationWindowForOnboardCameraStorage(DataSource);

            // When the command parameter is the view, its parent hover panel is closed after the
            // investigation window loads.
            if (obj is DataSourceInfoView view)
            {
                DataSourceInfoHoverContentPanel parent = view.ParentHoverContentPanel;

                if (parent != null)
                {
                    parent.IsHoverContentVisible = false;
                }
            }
        }

        private bool CanExecuteOpenLinkedDataSourcesCommand()
        {
            // Enabled only when LinkedDataSources holds at least one item; a null list counts as
            // empty.
            return (LinkedDataSources?.Count ?? 0) > 0;
        }

        private void ExecuteOpenLinkedDataSourcesCommand()
        {
            try
            {
                // Only OccDataSourceModel entries with an underlying source are launched; other
                // entries are skipped.
                var dataSources = LinkedDataSources.OfType<OccDataSourceModel>()
                    .Where(d => d.SerDataSource != null)
                    .Select(d => d.SerDataSource)
                    .ToList();

                // Playback state is taken for the current UTC time, with a flag set when more than
                // one source will be launched.
                var tabCellPlaybackState = _launchAssociatedVideoHelper
                    .GetTabCellsPlaybackState(DateTime.UtcNow, dataSources.Count > 1);

                _launchAssociatedVideoHelper.LaunchAssociatedVideo(
                    dataSources,
                    tabCellPlaybackState,
                    default(Guid?));
            }
            catch (Exception ex)
            {
                // Any failure while launching is logged and swallowed, so the command never throws
                // to the view.
                Log.DebugException(ex);
            }
        }

        private Task<List<ISerMember>> GetMembersAsync()
        {
            // Fetched once per LoadUsersViewing call and shared by every user lookup in that call.
            return _securityManager.Repository.GetMembersAsync();
        }

        /// <summary>
        /// This method determines the system name for a user.  IF the user is in the same
        /// site as the login manager the return string is empty, else the user is looked for
        /// among the members collection
        /// </summary>
        /// <param name="members">The collection of members we are connected to on a central Phoenix client</param>
        /// <param name="systemId">The user's system id</param>
        /// <returns>The system name of the user's system</returns>
        public string FindSystemNameForUser(List<ISerMember> members, string systemId)
        {
            // The lookup order is an empty ID, then the current system in single-site mode, then
            // connected sites by SystemId, then members by ID, and finally the parent-site text.
            // For example, an ID matching no site or member returns ParentSiteText.
            if (string.IsNullOrEmpty(systemId))
            {
                return "";
            }

            // currently there is no single system manager, this is returned if the site is repository level
            if (!_loginManager.ConfigurationModel.UseMultipleSites)
            {
                // An empty result here means the user belongs to the current system, so no site
                // name is shown.
                if (_securityManager?.SerSystem?.ID != null && _securityManager.SerSystem.ID.Equals(systemId))
                {
                    // if there is a systemId and it's the same as the current site's systemId we're done
                    return "";
                }
            }

            // this handles Velocity looking at local onboard devices where just the model is available
            var connectedSites = _securityManager.Repository.ConnectionStore.GetConnectedSites();

            // Matching uses ordinal, case-sensitive comparison, and the first matching site wins.
            foreach (var site in connectedSites)
            {
                if (string.Equals(systemId, site.SystemId))
                {
                    return site.Name;
                }
            }

            // we're at repo level so the site id is available for a member
            foreach (var member in members)
            {
                if (string.Equals(systemId, member.ID))
                {
                    return member.Name;
                }
            }

            return PhoenixStrings.ParentSiteText;
        }

        public bool IsLoadingUsersViewing
        {
            get => _isLoadingUsersViewing;
            set => Set(ref _isLoadingUsersViewing, value);
        }

        public async Task LoadUsersViewing()
        {
            // Set before the try, so if an exception is logged below, the flag stays set and
            // reopening the panel retries the load.
            _restartUsersViewingRefreshTimerOnOpen = true;
            IsLoadingUsersViewing = true;

            try
            {
                var serMultiview = await DataSource.GetMultiviewAsync();

                if (serMultiview != null)
                {
                    // Members are fetched only when a multiview exists, and each viewer's system
                    // name is resolved against them.
                    var members = await this.GetMembersAsync();
                    var occUsers = new List<UserModel>();
                    var users = serMultiview.UserInfo;
                    foreach (var user in users)
                    {
                        var systemNameForUser = FindSystemNameForUser(members, user.SystemId);
                        occUsers.Add(new OccUserModel(user, systemNameForUser));
                    }

                    UsersViewing = new ReadOnlyCollection<UserModel>(occUsers);

                    // Set only when more than one user is viewing; a later load with fewer users
                    // does not clear it.
                    if (UsersViewing.Count > 1)
                    {
                        MultipleUsersViewing = true;
                    }

                    // Scheduled only after a successful load; a logged exception leaves no timer
                    // running.
                    ScheduleUsersViewingRefresh();
                }
                else
                {
                    // No multiview clears the viewers and stops refreshes on reopen.
                    UsersViewing = null;
                    _restartUsersViewingRefreshTimerOnOpen = false;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
            finally
            {
                IsLoadingUsersViewing = false;
            }
        }

        private void ScheduleUsersViewingRefresh()
        {
            // Unlike the thumbnail refresh, this callback runs LoadUsersViewing directly on the
            // timer's thread rather than through the dispatcher.
            StartRefreshTimer(ref _sessionsRefreshTimer, USERS_VIEWING_REFRESH_INTERVAL, () => LoadUsersViewing().RunAsync());
        }

        public bool IsLoadingLinkedDataSources
        {
            get => _isLoadingLinkedDataSources;
            set => Set(ref _isLoadingLinkedDataSources, value);
        }

        /// <summary>
        /// On-screen state from the last LoadStatuses; read by DataSourceIsStreamingMessageReceived
        /// to skip duplicate messages.
        /// </summary>
        private bool _isStreaming;

        /// <summary>
        /// Either null or a list with at least one item, because LoadLinkedDataSources stores an
        /// empty result as null.
        /// </summary>
        private IList<DataSourceModel> _linkedDataSources;

        public IList<DataSourceModel> LinkedDataSources
        {
            get => _linkedDataSources;
            set
            {
                Set(ref _linkedDataSources, value);
                // MvvmLight 5's RelayCommand is told; the CommandManager does not ask it again.
                OpenLinkedDataSourcesCommand.RaiseCanExecuteChanged();
            }
        }
    }
}
