/*
 * Drives a single video cell of the export player. A cell is filled by dropping an export clip
 * onto it or by calling LoadClip. LoadClip first clears any earlier clip, then builds a stream
 * controller through the factory, subscribes to its timestamps and starts a one-second background
 * check of whether playback is still inside the recording. That check drives IsExistingRecording,
 * and a property-change handler turns it into UI-thread updates of the PTZ toggle. The controller
 * calls back into this object for video-out, warning and error messages. Those callbacks set a
 * combined error/warning property and may start recovery. Overlay switches read from settings,
 * camera-specific or digital PTZ, Optera layout commands, and snapshots saved as PNG files with a
 * name and time overlay all act on the current controller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using Common.Command;
using Functional.Option;
using GalaSoft.MvvmLight.Command;
using NodaTime;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DataTypes.Exceptions;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.ExportPlayer.DataTypes;
using Dranetia.Phoenix.ExportPlayer.Models;
using Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.Ptz;
using Dranetia.Phoenix.Interfaces.Devices;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Tucson.Core.Recovery;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using Dranetia.Phoenix.UI.Tucson.Extensions;
using Dranetia.Phoenix.UI.ViewModel;
using CellLayout = Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema.CellLayout;


namespace Dranetia.Phoenix.ExportPlayer.ViewModels
{
    public class ExportCellViewModel : CommonViewModelBase, IHaveTucsonController, IReceiveStreamMessages
    {
        /// <summary>
        /// The four overlay flags start from the saved application settings. Each setter pushes a
        /// new value to the controller only when Set reports a real change.
        /// </summary>
        private bool _isCameraInfoVisible = Properties.Settings.Default.ShowCameraInfo;
        public bool IsCameraInfoVisible
        {
            get => _isCameraInfoVisible;
            set
            {
                if (Set(ref _isCameraInfoVisible, value))
                {
                    // The update is null-conditional on the controller, so toggling before a clip
                    // is loaded only stores the flag. LoadClip applies it later through
                    // UpdateOverlayVisibility.
                    UpdateCameraInfoOverlayVisibility();
                }
            }
        }
        private bool _isShowingAnalyticsDrawingDataOverlay = Properties.Settings.Default.ShowAnalyticsDrawingDataOverlay;
        public bool IsShowingAnalyticsDrawingDataOverlay
        {
            get => _isShowingAnalyticsDrawingDataOverlay;
            set
            {
                if (Set(ref _isShowingAnalyticsDrawingDataOverlay, value))
                {
                    UpdateAnalyticsDrawingDataOverlayVisibility();
                }
            }
        }
        private bool _isShowingSimpleMotionOverlay = Properties.Settings.Default.ShowSimpleMotionOverlay;
        public bool IsShowingSimpleMotionOverlay
        {
            get => _isShowingSimpleMotionOverlay;
            set
            {
                if (Set(ref _isShowingSimpleMotionOverlay, value))
                {
                    UpdateSimpleMotionOverlayVisibility();
                }
            }
        }
        private bool _isShowingOpteraImmersivePositionIndicator = Properties.Settings.Default.ShowOpteraImmersivePositionIndicator;
        public bool IsShowingOpteraImmersivePositionIndicator
        {
            get => _isShowingOpteraImmersivePositionIndicator;
            set
            {
                if (Set(ref _isShowingOpteraImmersivePositionIndicator, value))
                {
                    // This has an effect only while Ptz is a PtzOptera. For other camera types the
                    // flag is stored and ignored.
                    UpdateOpteraImmersivePositionIndicatorVisibility();
                }
            }
        }

        #region Commands

        #region Public Commands


        /// <summary>
        /// Gets the CellDragCommand.
        /// </summary>
        public RelayCommand<DragEventArgs> CellDragCommand { get; }


        /// <summary>
        /// Gets the CellDragLeaveCommand.
        /// </summary>
        public RelayCommand<DragEventArgs> CellDragLeaveCommand { get; }


        /// <summary>
        /// Gets the CellDropCommand.
        /// </summary>
        public RelayCommand<DragEventArgs> CellDropCommand { get; }

        /// <summary>
        /// Gets the DisconnectCommand.
        /// </summary>
        public AsyncOneAtATimeCommand DisconnectCommand { get; }

        /// <summary>
        /// Gets the ToggleMaximizeCellCommand.
        /// </summary>
        public RelayCommand ToggleMaximizeCellCommand { get; }

        /// <summary>
        /// Gets the ExitMaximizedCellCommand.
        /// </summary>
        public RelayCommand ExitMaximizedCellCommand { get; }

        /// <summary>
        /// Gets the TakeSnapshotCommand.
        /// </summary>
        public RelayCommand TakeSnapshotCommand { get; }

        /// <summary>
        /// Gets the ToggleDigitalPtzModeCommand.
        /// </summary>
        public RelayCommand ToggleDigitalPtzModeCommand { get; }


        /// <summary>
        /// Gets the DigitalPtzZoomInCommand.
        /// </summary>
        public RelayCommand<bool> DigitalPtzZoomInCommand { get; }


        /// <summary>
        /// Gets the DigitalPtzZoomOutCommand.
        /// </summary>
        public RelayCommand<bool> DigitalPtzZoomOutCommand { get; }


        /// <summary>
        /// Gets the DigitalPtzUpCommand.
        /// </summary>
        public RelayCommand DigitalPtzUpCommand { get; }


        /// <summary>
        /// Gets the DigitalPtzDownCommand.
        /// </summary>
        public RelayCommand DigitalPtzDownCommand { get; }


        /// <summary>
        /// Gets the DigitalPtzLeftCommand.
        /// </summary>
        public RelayCommand DigitalPtzLeftCommand { get; }


        /// <summary>
        /// Gets the DigitalPtzRightCommand.
        /// </summary>
        public RelayCommand DigitalPtzRightCommand { get; }


        #endregion

        #endregion
        /// <summary>
        /// Called when it is time to start displaying this view
        /// </summary>
        public bool IsShowing
        {
            get => _isShowing;
            set => Set(ref _isShowing, value);
        }

        private ITucsonController _tucsonController;
        public ITucsonController TucsonController
        {
            get => _tucsonController;
            set => Set(ref _tucsonController, value);
        }

        /// <summary>
        /// Assigned from outside. LoadClip registers it with the element monitor, and the PTZ exit
        /// and overlay-unhide steps act on it only when it is an OverlayPanel.
        /// </summary>
        public IElement VxdOverlayPanel { get; set; }

        public bool IsLoading
        {
            get => _isLoading;
            set => Set(ref _isLoading, value);
        }

        /// <summary>
        /// A new monitor is created on every LoadClip and handed to the controller factory.
        /// </summary>
        protected ElementCreationMonitor ElementCreationMonitor { get; private set; }

        #region ZoomMap properties
        ZoomMapViewModel _zoomMapViewModel;
        public ZoomMapViewModel ZoomMapViewModel
        {
            get
            {
                return _zoomMapViewModel;
            }
            set
            {
                _zoomMapViewModel = value;
                // The setter raises the change on every assignment, even when the same instance is
                // set again. LoadClip replaces it for each clip.
                NotifyPropertyChanged(nameof(ZoomMapViewModel));
            }
        }
        #endregion

        #region Model Properties/Fields

        /// <summary>
        /// Period of the background GapCheck that LoadClip schedules.
        /// </summary>
        private static readonly TimeSpan GAP_CHECK_INTERVAL = TimeSpan.FromSeconds(1);
        private static readonly LocalTimestampLabelValueConverter _localTimestampLabelValueConverter = new LocalTimestampLabelValueConverter();
        /// <summary>
        /// Upper limit in milliseconds that ExecuteTakeSnapshotCommand waits for the controller's
        /// snapshot before treating it as a timeout.
        /// </summary>
        private static readonly int MAX_SNAPSHOT_WAIT_MS = 3000;
        private readonly ITucsonControllerFactory _controllerFactory;
        private readonly IAudioPlayer _audioPlayer;
        private readonly IClock _clock;
        private readonly ICommonGlobalWindowManager _globalWindowManager;
        private readonly ISchedulerFactory _schedulerFactory;


        /// <summary>
        /// Starts as Disposable.Empty so ClearClip and Cell_Close can dispose it before any clip
        /// has been loaded.
        /// </summary>
        private IDisposable _gapCheckTimer = Disposable.Empty;

        private ExportClipModel _currentClip;
        public Guid Id { get; } = Guid.NewGuid();

        private bool _isDragOver;
        private bool _isExistingRecording;
        private bool _isMaximized;
        private bool _isLoading;
        private bool _isShowing;
        private DateTime _timestamp;
        private ExportType _cameraType;
        private bool _snapshotInProgress;
        readonly IDispatcher _dispatcher;

        /// <summary>
        /// Both messages use NoErrorStreamMessage.Instance to mean "nothing to show". The
        /// StreamErrorMessage getter compares against that instance to decide which message wins.
        /// </summary>
        private IStreamErrorMessage _streamErrorMessage = NoErrorStreamMessage.Instance;
        private IStreamErrorMessage _streamWarningMessage = NoErrorStreamMessage.Instance;

        public event EventHandler<ClipChangedEventArgs> ClipChanged;

        public event EventHandler<EndReachedEventArgs> EndReached;

        public DateTime Timestamp { get => _timestamp; private set => Set(ref _timestamp, value); }

        /// <summary>
        /// The setter keeps the clip's CellsViewingCount in step with the cells showing it. It
        /// decrements the outgoing clip and increments the incoming one, and does nothing when the
        /// same reference is assigned again.
        /// </summary>
        public ExportClipModel CurrentClip
        {
            get => _currentClip;
            private set
            {
                if (_currentClip != value)
                {
                    if (_currentClip != null)
                    {
                        _currentClip.CellsViewingCount--;
                    }
                    _currentClip = value;
                    NotifyPropertyChanged(nameof(CurrentClip));

                    if (_currentClip != null)
                    {
                        _currentClip.CellsViewingCount++;
                    }
                }
            }
        }

        public ExportType CameraType
        {
            get => _cameraType;
            private set => Set(ref _cameraType, value);
        }

        public bool IsMaximized
        {
            get => _isMaximized;
            set => Set(ref _isMaximized, value);
        }

        /// <summary>
        /// Derived from CurrentClip and raises no change of its own. ClearClip and LoadClip notify
        /// it by hand, together with IsDigitalPtzAllowed.
        /// </summary>
        public bool IsFileLoaded => CurrentClip != null;


        /// <summary>
        /// Chosen by InitPtz from the clip's export type. The digital PTZ commands call through it
        /// only while IsDigitalPtzMode is set.
        /// </summary>
        internal ICanPtz Ptz { get; set; }

        private bool _isDigitalPtzMode;
        public bool IsDigitalPtzMode
        {
            get => _isDigitalPtzMode;
            set => Set(ref _isDigitalPtzMode, value);
        }

        public bool IsDigitalPtzAllowed => IsFileLoaded;

        public bool IsDragOver { get => _isDragOver; set => Set(ref _isDragOver, value); }

        /// <summary>
        /// Set to true in the constructor and later rewritten by GapCheck from a background thread.
        /// Its change notification is what ExportCellViewModel_PropertyChanged reacts to.
        /// </summary>
        public bool IsExistingRecording
        {
            get => _isExistingRecording;
            private set
            {
                Set(ref _isExistingRecording, value);
            }
        }

        private bool _isSelected;

        public bool IsSelected
        {
            get => _isSelected;
            set => Set(ref _isSelected, value);
        }

        public ExportAudioViewModel AudioViewModel { get; }

        /// <summary>
        /// Stays None until OnOut learns it from the controller, and is reset to None by ClearClip.
        /// </summary>
        public Option<float> FrameRate { get; private set; }
        private IDisposable _timestampSubscription = Disposable.Empty;

        #endregion

        #region CellLayout

        /// <summary>
        /// Starts as Single. Only GetImmersiveCellLayoutCommand writes the value back, and
        /// ExecuteSetImmersiveCellLayoutCommand compares against it.
        /// </summary>
        private CellLayout _cellLayout = CellLayout.Single;
        public CellLayout CellLayout { get => _cellLayout; set => Set(ref _cellLayout, value); }

        #endregion

        #region Constructor

        /// <summary>
        /// Stores the dependencies, sets the initial state, builds every command and finally
        /// attaches the property-change handler that Cleanup detaches.
        /// </summary>
        public ExportCellViewModel(ITucsonControllerFactory controllerFactory
                                    , IAudioPlayer audioPlayer
                                    , IClock clock
                                    , ICommonGlobalWindowManager globalWindowManager
                                    , ISchedulerFactory schedulerFactory
            , IDispatcher dispatcher)
        {
            _controllerFactory = controllerFactory;
            _audioPlayer = audioPlayer;
            _clock = clock;
            _globalWindowManager = globalWindowManager;
            _schedulerFactory = schedulerFactory;
            _dispatcher = dispatcher;

            _isDigitalPtzMode = false;
            _currentClip = null;
            _cameraType = ExportType.None;
            // This goes through the property setter, but the change handler is attached only at
            // the end of the constructor, so no PTZ dispatch happens yet.
            IsExistingRecording = true;
            AudioViewModel = new ExportAudioViewModel(_audioPlayer, this);
            #region Initialize Commands

            CellDragCommand = new RelayCommand<DragEventArgs>(Cell_Drag);
            CellDragLeaveCommand = new RelayCommand<DragEventArgs>(Cell_DragLeave);
            CellDropCommand = new RelayCommand<DragEventArgs>(Cell_Drop);
            DisconnectCommand = new AsyncOneAtATimeCommand(Cell_Close);
            ToggleMaximizeCellCommand = new RelayCommand(ExecuteToggleMaximizeCell);
            ExitMaximizedCellCommand = new RelayCommand(() => IsMaximized = false);
            // CanExecute reads _snapshotInProgress, which ExecuteTakeSnapshotCommand sets for the
            // duration of a capture.
            TakeSnapshotCommand = new RelayCommand(async () => await ExecuteTakeSnapshotCommand(), CanExecuteTakeSnapshotCommand);
            ToggleDigitalPtzModeCommand = new RelayCommand(ExecuteToggleDigitalPtzMode, CanExecuteToggleDigitalPtzMode);
            DigitalPtzZoomInCommand = new RelayCommand<bool>(ExecuteDigitalPtzZoomInCommand);
            DigitalPtzZoomOutCommand = new RelayCommand<bool>(ExecuteDigitalPtzZoomOutCommand);
            DigitalPtzUpCommand = new RelayCommand(ExecuteDigitalPtzUpCommand);
            DigitalPtzDownCommand = new RelayCommand(ExecuteDigitalPtzDownCommand);
            DigitalPtzLeftCommand = new RelayCommand(ExecuteDigitalPtzLeftCommand);
            DigitalPtzRightCommand = new RelayCommand(ExecuteDigitalPtzRightCommand);
            SetImmersiveCellLayoutCommand = new RelayCommand<CellLayout>(ExecuteSetImmersiveCellLayoutCommand);
            // The get-layout task is started with RunAsync and not awaited by the command.
            GetImmersiveCellLayoutCommand = new RelayCommand(() => ExecuteGetImmersiveCellLayoutCommand().RunAsync());
            #endregion
            PropertyChanged += ExportCellViewModel_PropertyChanged;
        }

        /// <summary>
        /// Leaves digital PTZ mode once playback moves outside the recording.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportCellViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The PTZ toggle is allowed only inside the recording of a loaded clip: it is asked again
            // (on the UI thread, where its button listens) when a clip is loaded and when the play time
            // enters or leaves the recording.
            if (e.PropertyName.Equals(nameof(IsExistingRecording)) || e.PropertyName.Equals(nameof(IsFileLoaded)))
            {
                _dispatcher.Dispatch(ToggleDigitalPtzModeCommand.RaiseCanExecuteChanged);
            }

            if (e.PropertyName.Equals(nameof(IsExistingRecording)))
            {
                if (!IsExistingRecording && IsDigitalPtzMode)
                {
                    // IsExistingRecording usually changes inside GapCheck on the scheduler's
                    // background thread. ExitDigitalPtzMode writes to the overlay panel and the
                    // zoom map, so it is sent through the dispatcher.
                    _dispatcher.Dispatch(() => { ExitDigitalPtzMode(); });
                }
            }
        }

        #endregion

        /// <summary>
        /// Tears down the current clip. Messages are cleared first, and the gap timer and timestamp
        /// subscription are stopped before the controller is disposed, so neither callback runs
        /// against a controller being torn down. Listeners then get ClipChanged with a null clip
        /// and this cell's Id.
        /// </summary>
        public async Task ClearClip()
        {
            StreamErrorMessage = NoErrorStreamMessage.Instance;
            OnWarningCleared();

            _gapCheckTimer.Dispose();
            _timestampSubscription.Dispose();

            // Runs while CurrentClip is still set, so IsFileLoaded is true for a loaded clip.
            // ExitDigitalPtzMode then resets the crop and the zoom map instead of only clearing
            // the flag.
            ExitDigitalPtzMode();
            await AudioViewModel.Reset();

            // When no controller exists, Task.CompletedTask is awaited instead, so an empty cell
            // can be cleared.
            await (TucsonController?.DisposeAsync() ?? Task.CompletedTask);

            TucsonController = null;
            if (CurrentClip != null)
            {
                CurrentClip.CellsViewingCount--;
            }

            // Resetting FrameRate makes OnOut ask the next controller for its frame rate again.
            FrameRate = Option<float>.None;

            CurrentClip = null;
            NotifyPropertyChanged(nameof(IsFileLoaded));
            NotifyPropertyChanged(nameof(IsDigitalPtzAllowed));

            OnClipChanged(new ClipChangedEventArgs(null, Id));
        }

        #region Public Methods

        /// <summary>
        /// Loads a clip into the cell. IsLoading stays true for the whole sequence and is reset in
        /// finally, even when a step throws.
        /// </summary>
        public async Task LoadClip(ExportClipModel exportClip)
        {
            try
            {
                IsLoading = true;
                await ClearClip();
                SetOverlayPanelVisible();

                CurrentClip = exportClip;

                var eventArgs = new ClipChangedEventArgs(CurrentClip, Id);
                OnClipChanged(eventArgs);
                // A ClipChanged listener must set AddPlayParameter on the event args. Without it
                // no stream can be added, so loading stops with an InvalidOperationException.
                if (eventArgs.AddPlayParameter == null)
                {
                    throw new InvalidOperationException("No parameter for adding the stream was assigned.");
                }
                var playParameter = eventArgs.AddPlayParameter;

                var pipelineType = exportClip.Metadata.GetPipelineType();
                var info = new VideoEndPoint(exportClip.VideoUri.ToUncorruptedString());
                var configuration = new VideoConfiguration(pipelineType, VideoQuality.Full);
                ElementCreationMonitor = new ElementCreationMonitor();
                // The overlay panel is registered with the monitor before the controller is
                // created, because the factory receives the monitor.
                ElementCreationMonitor.OnCreated(VxdOverlayPanel);
                var audioRequested = exportClip.Metadata.HasAudio;
                // The audio player is passed only when the clip's metadata reports audio. Passing
                // this object as container is how the controller reaches the
                // IReceiveStreamMessages callbacks below.
                TucsonController = _controllerFactory.CreateForExportPlayer(ElementCreationMonitor, info, playParameter,
                                                                    container: this,
                                                                    audioRequested ? _audioPlayer : null,
                                                                    configuration: configuration);
                // This must follow the assignment of TucsonController, because the subscription is
                // keyed by the controller's Id.
                UpdateTimestampSubscription();

                // The zoom map is created before InitPtz because PtzDigital receives it. Its
                // snapshotter is bound to the new controller.
                ZoomMapViewModel = new ZoomMapViewModel();
                var snapshotter = new Snapshotter(TucsonController, null);
                ZoomMapViewModel.Snapshotter = snapshotter;

                // InitPtz switches on _cameraType, so the export type has to be set first.
                CameraType = exportClip.Metadata.GetExportType();
                InitPtz();

                exportClip.CellsViewingCount++;
                NotifyPropertyChanged(nameof(IsFileLoaded));
                NotifyPropertyChanged(nameof(IsDigitalPtzAllowed));

                // An audio setup failure is logged and swallowed, so the video part of the clip
                // still finishes loading.
                try
                {
                    await AudioViewModel.Initialize(exportClip, playParameter);
                }
                catch (Exception ex)
                {
                    Log.Error("Problem initializing audio.", ex);
                }

                // Pushes the current overlay flags to the new controller, including any that were
                // toggled while no clip was loaded.
                UpdateOverlayVisibility();

                // GapCheck runs periodically on a new-thread scheduler. The direct call sets
                // IsExistingRecording at once, without waiting one interval for the first tick.
                IScheduler scheduler = _schedulerFactory.GetNewThreadScheduler($"{nameof(ExportCellViewModel)}.{nameof(LoadClip)}");
                _gapCheckTimer = scheduler.SchedulePeriodic(GAP_CHECK_INTERVAL, GapCheck);
                GapCheck();
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Optera clips get a PtzOptera, and the camera layout is reset to Single without awaiting.
        /// Evolution clips get a PtzEvolution, and every other type, None and Default included,
        /// gets a PtzDigital that drives the zoom map.
        /// </summary>
        private void InitPtz()
        {
            switch (_cameraType)
            {
                case ExportType.Optera:
                    var ptzOp = new PtzOptera(this);
                    Ptz = ptzOp;
                    ptzOp.SetImmersiveCellLayout(CellLayout.Single).RunAsync();
                    break;
                case ExportType.Evolution:
                    Ptz = new PtzEvolution(this);
                    break;
                default:
                    Ptz = new PtzDigital(this, ZoomMapViewModel);
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Ignores timestamps when no clip is loaded or when the UTC time equals the last one.
        /// Otherwise it stores the time and raises EndReached once it is at or past the clip's
        /// EndTime. Example: with an EndTime of 10:00:00, a timestamp of 09:59:59 only updates
        /// Timestamp, and 10:00:00 raises the event. Each later distinct time past the end raises
        /// it again.
        /// </summary>
        private void OnTimestampReceived(StreamTime streamTime)
        {
            if (CurrentClip == null || Timestamp == streamTime.Time.ToDateTimeUtc())
            {
                return;
            }

            Timestamp = streamTime.Time.ToDateTimeUtc();

            // Check if we have reached the end of the clip
            var metadata = CurrentClip.Metadata;
            if (Timestamp >= metadata.EndTime)
            {
                EndReached?.Invoke(this, new EndReachedEventArgs(CurrentClip));
            }
        }

        private void GapCheck()   //Runs on a background thread from Tucson
        {
            // This assignment can raise a property change off the UI thread. The change handler
            // moves the resulting UI work to the dispatcher.
            IsExistingRecording = IsCurrentPlayTimeWithinClip();
        }

        /// <summary>
        /// Reapplies all four overlay flags. LoadClip calls it once the new controller and Ptz
        /// exist.
        /// </summary>
        private void UpdateOverlayVisibility()
        {
            UpdateCameraInfoOverlayVisibility();
            UpdateAnalyticsDrawingDataOverlayVisibility();
            UpdateSimpleMotionOverlayVisibility();
            UpdateOpteraImmersivePositionIndicatorVisibility();
        }

        private void UpdateCameraInfoOverlayVisibility()
        {
            TucsonController?.SetOverlayVisibility(IsCameraInfoVisible);
        }

        private void UpdateAnalyticsDrawingDataOverlayVisibility()
        {
            TucsonController?.ShowAnalyticsDrawingDataOverlay(IsShowingAnalyticsDrawingDataOverlay);
        }

        private void UpdateSimpleMotionOverlayVisibility()
        {
            TucsonController?.ShowSimpleMotionOverlay(IsShowingSimpleMotionOverlay);
        }

        private void UpdateOpteraImmersivePositionIndicatorVisibility()
        {
            if (Ptz is PtzOptera ptzOptera)
            {
                ptzOptera.SetImmersivePositionIndicator(IsShowingOpteraImmersivePositionIndicator).RunAsync();
            }
        }

        #region IReceiveStreamMessages
        /// <summary>
        /// Called when video starts coming out. It clears any error, so a pending warning shows
        /// through StreamErrorMessage. While the frame rate is None or 0 it refreshes the
        /// controller's video details and reads the rate, falling back to None when no detail is
        /// returned.
        /// </summary>
        public async void OnOut()
        {
            Log.Debug($"Video out for TucsonController {TucsonController?.Id}.");

            StreamErrorMessage = NoErrorStreamMessage.Instance;

            if (FrameRate.ValueOr(0) == 0)
            {
                await TucsonController.UpdateVideoInformation(CancellationToken.None);
                var info = TucsonController.GetVideoDetail();
                FrameRate = info?.FrameRate ?? Option<float>.None;
            }
        }

        public void OnWarning(StreamError w)
        {
            // Wraps the raw StreamError so it can be shown through StreamWarningMessage.
            StreamWarningMessage = new AdHocStreamErrorMessage(w);
        }

        public void OnWarningCleared() => StreamWarningMessage = NoErrorStreamMessage.Instance;

        /// <summary>
        /// Aspect-ratio changes need no handling in this cell.
        /// </summary>
        public void OnVideoCellChange(double aspectRatio)
        {
        }

        public void OnDegraded(VideoDegradedMessage message)
        {
            Log.Debug($"Stream degraded for TucsonController {TucsonController?.Id}. " +
                                  $"New quality = {message.CurrentVideoQuality}");
        }

        /// <summary>
        /// Errors take precedence over warnings. When the error field holds the no-error instance,
        /// the getter returns the warning. Example: error none and warning W gives W, while error E
        /// and warning W gives E.
        /// </summary>
        public IStreamErrorMessage StreamErrorMessage
        {
            get => _streamErrorMessage == NoErrorStreamMessage.Instance ? _streamWarningMessage : _streamErrorMessage;
            set => Set(ref _streamErrorMessage, value);
        }

        public IStreamErrorMessage StreamWarningMessage
        {
            get => _streamWarningMessage;
            set
            {
                var oldMessage = StreamErrorMessage;    // Capture the old value, which may not be the value of _streamWarningMessage.
                Set(ref _streamWarningMessage, value);
                if (oldMessage != StreamErrorMessage)       // If the value of StreamErrorMessage has changed, notify clients.
                {
                    NotifyPropertyChanged(nameof(StreamErrorMessage));
                }
            }
        }

        /// <summary>
        /// An invalid-format error, or any error while play time is outside the clip, only stops
        /// the audio and shows nothing. Otherwise the message is shown, and a recoverable one
        /// starts a StreamErrorHandler on the UI scheduler. All of the work happens synchronously
        /// before the completed task is returned.
        /// </summary>
        public Task OnError(BasicStreamErrorMessage message)
        {
            Log.Debug($"Error received for TucsonController {TucsonController?.Id}. " +
                                  $"Error = {message.StreamError}");

            if (message.StreamError == StreamError.VideoAdapterInvalidFormatException
                || !IsCurrentPlayTimeWithinClip())
            {
                // Stops processing if the time point is not within the clip range
                AudioViewModel.Stop();
            }
            else
            {
                StreamErrorMessage = message;

                if (message.IsRecoverable)
                {
                    // Attempt recovery
                    var handler = new StreamErrorHandler(this, message.Info, _schedulerFactory.GetUIScheduler());
                    handler.AttemptRecovery();
                }
            }

            return Task.CompletedTask;
        }

        public void OnRebufferingStarted(Instant time)
        {
        }

        public void OnBufferingPercentChange(int percentBuffered) { }

        /// <summary>
        /// Defers to the controller to decide whether a message for the given video id belongs to
        /// this cell.
        /// </summary>
        public bool IsValidMessageRecipient(int videoId)
        {
            return TucsonController.IsValidForVideoId(videoId);
        }
        #endregion

        #region Cell Drag Event Handling
        /// <summary>
        /// Raises ClipChanged. LoadClip relies on a handler filling AddPlayParameter on the same
        /// args instance it passes here.
        /// </summary>
        protected virtual void OnClipChanged(ClipChangedEventArgs args)
        {
            ClipChanged?.Invoke(this, args);
        }

        /// <summary>
        /// Only ExportClipModel payloads are accepted. They get the Copy effect and turn on the
        /// drag-over highlight, while anything else gets None.
        /// </summary>
        private void Cell_Drag(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(ExportClipModel)))
            {
                e.Effects = DragDropEffects.Copy;
                IsDragOver = true;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Clears the highlight only for clip payloads, the same ones Cell_Drag highlighted.
        /// </summary>
        private void Cell_DragLeave(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(ExportClipModel)))
            {
                e.Effects = DragDropEffects.Copy;
                IsDragOver = false;
            }
        }

        /// <summary>
        /// Loads the dropped clip and awaits it before setting the effect. The highlight is cleared
        /// on every path.
        /// </summary>
        private async void Cell_Drop(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(ExportClipModel)))
            {
                var data = (ExportClipModel)e.Data.GetData(typeof(ExportClipModel));
                await LoadClip(data);
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
            IsDragOver = false;
        }

        /// <summary>
        /// Backs DisconnectCommand. It leaves maximized mode, clears the clip, tells listeners the
        /// cell is empty and disposes the gap timer.
        /// </summary>
        private async Task Cell_Close()
        {
            IsMaximized = false;
            await ClearClip();
            OnClipChanged(new ClipChangedEventArgs(null, Id));
            _gapCheckTimer.Dispose();
        }

        #endregion

        #region Digital Ptz

        /// <summary>
        /// The zoom map may be absent, and any exception from the crop update is swallowed.
        /// </summary>
        private void UpdateCropBounds(Point center)
        {
            try
            {
                ZoomMapViewModel?.UpdateCropBounds(center);
            }
            catch
            {
                // Required to support 4.4.
            }
        }

        /// <summary>
        /// The directional and zoom commands act only in digital PTZ mode and when a Ptz exists.
        /// The bool tells the Ptz whether zooming is continuous.
        /// </summary>
        private void ExecuteDigitalPtzZoomInCommand(bool zoomContinuous)
        {
            if (IsDigitalPtzMode)
            {
                Ptz?.ZoomIn(zoomContinuous);
            }
        }

        private void ExecuteDigitalPtzZoomOutCommand(bool zoomContinuous)
        {
            if (IsDigitalPtzMode)
            {
                Ptz?.ZoomOut(zoomContinuous);
            }
        }

        private void ExecuteDigitalPtzUpCommand()
        {
            if (IsDigitalPtzMode)
            {
                Ptz?.TiltUp();
            }
        }

        private void ExecuteDigitalPtzDownCommand()
        {
            if (IsDigitalPtzMode)
            {
                Ptz?.TiltDown();
            }
        }

        private void ExecuteDigitalPtzLeftCommand()
        {
            if (IsDigitalPtzMode)
            {
                Ptz?.PanLeft();
            }
        }

        private void ExecuteDigitalPtzRightCommand()
        {
            if (IsDigitalPtzMode)
            {
                Ptz?.PanRight();
            }
        }

        /// <summary>
        /// Without a clip or a zoom map the mode is forced off. Picture-in-picture and the zoom
        /// map's snapshot timer are started only for ExportType.Default cameras.
        /// </summary>
        private void EnterDigitalPtzMode()
        {
            if ((IsFileLoaded == false) || (ZoomMapViewModel == null))
            {
                IsDigitalPtzMode = false;
                return;
            }

            IsDigitalPtzMode = IsDigitalPtzAllowed;

            if (IsDigitalPtzMode && (CameraType == ExportType.Default))
            {
                ZoomMapViewModel.ShowPictureInPicture = true;
                ZoomMapViewModel.StartSnapShotTimer();
            }
        }

        /// <summary>
        /// With no clip only the flag is cleared. Otherwise the overlay panel and the zoom map go
        /// back to the full frame (0,0,1,1) at zoom level 1, the crop is recentred, and the
        /// snapshot timer and picture-in-picture are stopped.
        /// </summary>
        private void ExitDigitalPtzMode()
        {
            if (!IsFileLoaded)
            {
                IsDigitalPtzMode = false;
                return;
            }

            IsDigitalPtzMode = false;

            if (VxdOverlayPanel is OverlayPanel element)
            {
                // The overlay panel is a UI element, so the crop is reset to the full frame
                // (0,0,1,1) on its own dispatcher, blocking until done (the Delegate overload, which Mono has too).
                element.Dispatcher.Invoke((Delegate)(Action)(() => element.CropBounds = new Rect(0, 0, 1, 1)));
            }

            if (ZoomMapViewModel != null)
            {
                ZoomMapViewModel.CropBounds = new Rect(0, 0, 1, 1);
                ZoomMapViewModel.ZoomLevel = 1d;
                UpdateCropBounds(ZoomMapViewModel.CropBounds.GetCenter());
                ZoomMapViewModel.StopSnapShotTimer();
                ZoomMapViewModel.ShowPictureInPicture = false;
            }
        }

        /// <summary>
        /// The toggle is enabled only while the playback time falls within the clip.
        /// </summary>
        private bool CanExecuteToggleDigitalPtzMode()
        {
            return IsCurrentPlayTimeWithinClip();
        }

        private void ExecuteToggleDigitalPtzMode()
        {
            if (!IsFileLoaded)
            {
                return;
            }

            if (IsDigitalPtzMode == false)
            {
                EnterDigitalPtzMode();
            }
            else
            {
                ExitDigitalPtzMode();
            }
        }

        #endregion

        /// <summary>
        /// A cell that is empty and not maximized ignores the toggle. A maximized empty cell can
        /// still be restored.
        /// </summary>
        private void ExecuteToggleMaximizeCell()
        {
            if (!IsFileLoaded && !IsMaximized)
            {
                return;
            }

            IsMaximized = !IsMaximized;
        }

        /// <summary>
        /// Unhides the overlay panel only when it is an OverlayPanel. LoadClip calls this before
        /// the new controller is built.
        /// </summary>
        private void SetOverlayPanelVisible()
        {
            if (!(VxdOverlayPanel is OverlayPanel element))
            {
                return;
            }
            element.IsHidden = false;
        }

        /// <summary>
        /// Returns false without a controller or clip. Otherwise it works out the current playback
        /// time from the last requested play parameter and the clock, converts it to UTC and tests
        /// it against the clip's metadata start and end times.
        /// </summary>
        private bool IsCurrentPlayTimeWithinClip()
        {
            if (TucsonController == null || CurrentClip == null)
            {
                return false;
            }

            var playBackTime = TucsonController.PlaybackController.LastRequestedPlayParameter.GetCurrentPlaybackTime(_clock);
            return playBackTime.ToDateTimeUtc().IsBetween
            (CurrentClip.Metadata.StartTime, CurrentClip.Metadata.EndTime);
        }
        private bool CanExecuteTakeSnapshotCommand()
        {
            return !_snapshotInProgress;
        }

        #region Take Snapshot

        /// <summary>
        /// Returns a completed task with a null result when no controller exists. The caller treats
        /// null as a failed snapshot.
        /// </summary>
        public Task<SnapshotInfo> TakeSnapshot(CancellationToken cancelTok)
        {
            if (TucsonController == null)
            {
                return Task.FromResult<SnapshotInfo>(null);
            }

            return TucsonController.TakeStreamSnapshot(cancelTok);
        }
        /// <summary>
        /// Encodes the bitmap as a single-frame PNG and writes it to savePath.
        /// </summary>
        public void SaveSnapshot
        (
            BitmapSource snapshot,
            string savePath
        )
        {
            var encoder = new PngBitmapEncoder();
            var frame = BitmapFrame.Create(snapshot);
            encoder.Frames.Add(frame);

            using (FileStream stream = File.OpenWrite(savePath))
            {
                encoder.Save(stream);
            }
        }

        /// <summary>
        /// Races the controller's snapshot against a 3000 ms delay. The winner decides between
        /// reading the result and throwing a timeout, and every failure ends in the same error
        /// dialog.
        /// </summary>
        private async Task ExecuteTakeSnapshotCommand()
        {
            _snapshotInProgress = true;

            try
            {
                var cancelTokSrc = new CancellationTokenSource();
                SnapshotInfo snapshot = null;
                Task<SnapshotInfo> snapshotTask = TakeSnapshot(cancelTokSrc.Token);
                Task t = await Task.WhenAny(snapshotTask, Task.Delay(MAX_SNAPSHOT_WAIT_MS, cancelTokSrc.Token));
                // Cancelling after WhenAny stops whichever of the delay or the capture is still
                // running.
                cancelTokSrc.Cancel();

                if (t == snapshotTask)
                {
                    // The snapshot task has already completed here, so reading Result does not
                    // block.
                    snapshot = snapshotTask.Result;
                }
                else
                {
                    throw new Exception("Timeout fetching snapshot");
                }

                // The raw capture file has to exist on disk before it can be decorated and saved
                // again.
                if (snapshot != null && File.Exists(snapshot.Path))
                {
                    var uriSource = new Uri(snapshot.Path);
                    // When the display name contains "# ", the camera name starts two characters
                    // after the first '#'. Example: "12# Lobby" has '#' at index 2, so
                    // Substring(4) gives "Lobby".
                    var cameraName = CurrentClip.DisplayName.Contains("# ") ? CurrentClip.DisplayName.Substring(CurrentClip.DisplayName.IndexOf('#') + 2) : CurrentClip.DisplayName;
                    var image = new BitmapImage();
                    image.BeginInit();
                    // OnLoad reads the whole image during EndInit, so the file is not held open
                    // and can be deleted at the end. Freezing makes the bitmap read-only and
                    // usable from other threads.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.UriSource = uriSource;
                    image.EndInit();

                    if (image.CanFreeze)
                    {
                        image.Freeze();
                    }

                    var imageWithOverlay = Snapshotter.DrawOverlayOnImage(image, cameraName, snapshot.Time);
                    // The snapshot time is formatted for the current culture by the shared
                    // timestamp label converter.
                    var time = Convert.ToString(_localTimestampLabelValueConverter.Convert(snapshot.Time, typeof(string), null, System.Globalization.CultureInfo.CurrentCulture));
                    var directory = Path.GetDirectoryName(snapshot.Path);
                    // Characters not allowed in Windows file names are replaced with '.'. Example:
                    // "Lobby_10:15:00" becomes "Lobby_10.15.00.png".
                    var filename = Regex.Replace(cameraName + "_" + time, @"[\\/:*?""<>|]", ".") + ".png";
                    var pathWithOverlays = directory + "\\" + filename;
                    SaveSnapshot(imageWithOverlay, pathWithOverlays);
                    // Opens the decorated PNG with its default handler, then deletes the
                    // undecorated capture.
                    Process.Start(pathWithOverlays);
                    File.Delete(snapshot.Path); //Delete the image that was saved with no time stamp
                }
                else
                {
                    // A null snapshot or a missing capture file gives the same failure dialog as
                    // an exception.
                    _globalWindowManager.ShowErrorDialog(new ErrorDialogViewModel
                    (
                        PhoenixStrings.ExportPlayer_SnapshotFailedTitle,
                        PhoenixStrings.ExportPlayer_SnapshotFailedText,
                        iconBorderThickness: 300.0
                    ));
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);

                _globalWindowManager.ShowErrorDialog(new ErrorDialogViewModel
                (
                    PhoenixStrings.ExportPlayer_SnapshotFailedTitle,
                    PhoenixStrings.ExportPlayer_SnapshotFailedText,
                    iconBorderThickness: 300.0
                ));
            }
            finally
            {
                // The flag is cleared on every path, so CanExecuteTakeSnapshotCommand allows the
                // next capture.
                _snapshotInProgress = false;
            }
        }

        #endregion    

        /// <summary>
        /// Stops timestamp callbacks and detaches the constructor's property-change handler before
        /// the base cleanup runs.
        /// </summary>
        public override void Cleanup()
        {
            _timestampSubscription.Dispose();
            PropertyChanged -= ExportCellViewModel_PropertyChanged;

            base.Cleanup();
        }

        private void UpdateTimestampSubscription()
        {
            _timestampSubscription.Dispose();

            // new DateTime(0) is zero ticks, the minimum date, which serves as the blank value
            // until the first timestamp arrives.
            Timestamp = new DateTime(0);    // It is disconcerting to see the previous value for a few frames while the new time stamp is loading.

            if (TucsonController == null)
            {
                return;
            }

            // OnTimestampReceived is called for each timestamp the provider publishes for this
            // controller's Id.
            _timestampSubscription = _controllerFactory.TimestampProvider.Subscribe(TucsonController.Id, OnTimestampReceived);
        }

        #region Cell Layout/size/rotation commands
        public RelayCommand<CellLayout> SetImmersiveCellLayoutCommand { get; private set; }
        public RelayCommand GetImmersiveCellLayoutCommand { get; private set; }

        /// <summary>
        /// Skips the request when the cached layout already matches. Otherwise a new PtzOptera
        /// sends the layout without awaiting it. The cached CellLayout is not changed here and is
        /// only refreshed by the get command.
        /// </summary>
        private void ExecuteSetImmersiveCellLayoutCommand(CellLayout cellLayout)
        {
            if (_cellLayout == cellLayout)
            {
                Log.Debug($"Cell Layout already set to {cellLayout}");
                return;
            }
            Log.Debug($"Setting Cell Layout to {cellLayout}...");
            try
            {
                var p = new PtzOptera(this);
                p.SetImmersiveCellLayout(cellLayout).RunAsync();
            }
            catch (Exception ex)
            {
                Log.WarnException("Exception while setting the cell layout", ex);
            }
        }

        /// <summary>
        /// Asks the camera for its current layout and stores it only when one is returned. Any
        /// exception is logged as a warning.
        /// </summary>
        private async Task ExecuteGetImmersiveCellLayoutCommand()
        {
            Log.Debug("Getting Cell Layout...");
            try
            {
                var p = new PtzOptera(this);
                var layout = await p.GetImmersiveCellLayout();
                if (layout.HasValue)
                {
                    CellLayout = layout.Value;
                    Log.Debug($"Got Cell Layout {CellLayout}");
                }
            }
            catch (Exception ex)
            {
                Log.WarnException("Exception while getting the cell layout", ex);
            }
        }
        #endregion
        /// <summary>
        /// Line counter changes are not acted on in this cell.
        /// </summary>
        public void OnLineCountersChanged(IList<string> changedCounterIds)
        {
        }
    }
}
