/*
 * Shows a JPEG preview of a device's motion video, refreshed on a timer, while motion detection is
 * in the sensitive mode, and lets the user move through recorded time. UpdateVideoAsync is the
 * entry point: when the mode or sensitivity changes it tears down any session and sends the new
 * configuration through the Serenity client. If that succeeds, it opens an MJPEG data session on
 * the data source's secondary interface. A timer on the UI scheduler then polls a frame every two
 * seconds and advances TimeStamp by wall-clock time while not live. The go-live, jump and
 * skip-back commands all go through JumpAsync, and Cleanup runs StopDataSessionAsync before
 * disposing the timer.
 */
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics
{
    public class DeviceMotionVideoViewModel : CommonViewModelBase, ITimeJumpBarViewModel
    {
        #region Variables

        /// <summary>
        /// Also bounds each frame fetch in LoadSnapshotAsync, so a fetch can't take longer than one
        /// refresh period.
        /// </summary>
        private static TimeSpan SNAPSHOT_REFRESH_INTERVAL = TimeSpan.FromSeconds(2);
        /// <summary>
        /// Bounds each go-live or jump request made by the commands; the commands' catch blocks
        /// turn an overrun into an error dialog.
        /// </summary>
        private static TimeSpan JUMP_TIMEOUT = TimeSpan.FromSeconds(4);
        /// <summary>
        /// Exposed as SnapshotWidth and also sent as the session's XResolution (cast to int).
        /// </summary>
        private static readonly double SNAPSHOT_WIDTH = 480;
        private static readonly int SNAPSHOT_QUALITY = 25;
        /// <summary>
        /// The session is dropped only once the count exceeds this, so the eleventh failure in a
        /// row triggers it.
        /// </summary>
        private static readonly int MAX_ERROR_COUNT = 10;

        private readonly ISerenityClientService _serenityClient;
        private readonly ISchedulerFactory _schedulerFactory;
        private readonly IGlobalWindowManager _globalWindowManager;
        /// <summary>
        /// Keyed to this view model and ticking on the UI scheduler; started only after a session
        /// exists and stopped by StopDataSessionAsync.
        /// </summary>
        private readonly KeyedPeriodicTimer _snapshotRefreshTimer;
        private readonly string _dataSourceID;

        private int? _contrastSensitivity;
        /// <summary>
        /// Reset by a good frame, by StopDataSessionAsync and at the end of every JumpAsync.
        /// </summary>
        private int _consecutiveErrors;
        private bool _isLoading;
        private bool _showSpinner;
        /// <summary>
        /// Set on every TimeStamp assignment and cleared on stop; it is the base for extrapolating
        /// recorded playback time between frames.
        /// </summary>
        private DateTime? _lastSuccessfulSync;
        private DateTime? _timeStamp;
        
        private MotionMode? _motionMode;
        /// <summary>
        /// A new source is created per successful configuration update; cancelling it makes an
        /// in-flight start or poll discard its result.
        /// </summary>
        private CancellationTokenSource _sessionCancellationSource;
        private ISerDataSession _serDataSession;
        private BitmapSource _snapshot;
        private string _errorMessage;
        private bool _jumpToTimePopupIsOpen;
        private bool _isJumping;

        #endregion

        #region Constructor

        public DeviceMotionVideoViewModel(ISerenityClientService serenityClient, DrareDorDataSourceModel dataSource, ISchedulerFactory schedulerFactory, IGlobalWindowManager globalWindowManager)
        {
            _serenityClient = serenityClient;
            _schedulerFactory = schedulerFactory;
            _globalWindowManager = globalWindowManager;
            // A null data source leaves the ID null.
            _dataSourceID = dataSource?.DataSourceID;

            _snapshotRefreshTimer = new KeyedPeriodicTimer(this, _schedulerFactory.GetUIScheduler());
            _snapshotRefreshTimer.Interval = SNAPSHOT_REFRESH_INTERVAL;
            // LoadSnapshotAsync returns at once while a previous fetch is still loading, so slow
            // fetches don't stack up across ticks.
            _snapshotRefreshTimer.Elapsed += async (o, e) => await LoadSnapshotAsync();

            this.SkipBackCommand = new AsyncDelegateCommand(this.ExecuteSkipBackCommand, this.CanExecuteSkipBackCommand);
            this.GoLiveCommand = new AsyncDelegateCommand(this.ExecuteGoLiveCommand, this.CanExecuteGoLiveCommand);
            this.JumpToTimeCommand = new AsyncDelegateCommand<DateTimeEventArgs>(this.ExecuteJumpToTimeCommand, this.CanExecuteJumpToTimeCommand);
            this.CloseJumpToTimeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(this.ExecuteCloseJumpToTimeCommand, this.CanExecuteCloseJumpToTimeCommand);

            // The backing fields start null, so if the data source has no mode and no sensitivity,
            // hasChanged is false and no session starts.
            UpdateVideoAsync(dataSource?.MotionDetectConfiguration?.Mode, dataSource?.MotionDetectConfiguration?.ContrastSensitivity).RunAsync();
        }

        #endregion

        #region Properties

        public override void Cleanup()
        {
            // The timer is disposed only in the continuation, after the stop has already stopped
            // it; base.Cleanup does not wait for either.
            StopDataSessionAsync().ContinueWith(t =>
            {
                _snapshotRefreshTimer.Dispose();
            }).RunAsync();

            base.Cleanup();
        }

        public double SnapshotWidth
        {
            get;
        } = SNAPSHOT_WIDTH;

        public MotionMode? MotionDetectionMode
        {
            get => _motionMode;
            private set => this.Set(ref _motionMode, value);
        }

        public int? ContrastSensitivity
        {
            get => _contrastSensitivity;
            private set => this.Set(ref _contrastSensitivity, value);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => this.Set(ref _isLoading, value);
        }

        public bool ShowSpinner
        {
            get => _showSpinner;
            set => this.Set(ref _showSpinner, value);
        }

        /// <summary>
        /// A null TimeStamp stands for the live position.
        /// </summary>
        public bool IsLive => !TimeStamp.HasValue;

        public DateTime? TimeStamp
        {
            get => _timeStamp;
            set
            {
                if (this.Set(ref _timeStamp, value))
                {
                    this.NotifyPropertyChanged(nameof(IsLive));
                }
                
                // Recorded even when the value is unchanged, so extrapolation measures from the
                // latest assignment. Example: set to 10:00:00, a poll two seconds later yields
                // 10:00:02.
                _lastSuccessfulSync = DateTime.UtcNow;
            }
        }

        public BitmapSource Snapshot
        {
            get => _snapshot;
            private set => this.Set(ref _snapshot, value);
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            private set => this.Set(ref _errorMessage, value);
        }

        public bool JumpToTimePopupIsOpen
        {
            get => _jumpToTimePopupIsOpen;
            set => this.Set(ref _jumpToTimePopupIsOpen, value);
        }

        public JumpToPopupViewModel JumpToPopupModel => ViewModelLocator.Resolve<JumpToPopupViewModel>();

        public bool IsJumping
        {
            get => _isJumping;
            set => this.Set(ref _isJumping, value);
        }

        public IAsyncCommand GoLiveCommand { get; private set; }

        /// <summary>
        /// Disabled while no session exists, while already live, or during a jump.
        /// </summary>
        private bool CanExecuteGoLiveCommand() => _serDataSession != null && !this.IsLive && !this.IsJumping;

        private async Task ExecuteGoLiveCommand()
        {
            try
            {
                // JumpAsync(null) returns null, so TimeStamp becomes null and IsLive turns true;
                // both commands are re-evaluated because their conditions changed.
                this.TimeStamp = await JumpAsync(null).TimeoutAfter(JUMP_TIMEOUT);
                (this.GoLiveCommand as AsyncDelegateCommand)?.RaiseCanExecuteChanged();
                (this.JumpToTimeCommand as AsyncDelegateCommand<DateTimeEventArgs>)?.RaiseCanExecuteChanged();
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                this._globalWindowManager.ShowErrorDialog(PhoenixStrings.EditMotionDetectionJumpFailedTitle, PhoenixStrings.EditMotionDetectionJumpFailedMessage);
            }
        }

        public IAsyncCommand<DateTimeEventArgs> JumpToTimeCommand
        {
            get;
            private set;
        }

        private bool CanExecuteJumpToTimeCommand(DateTimeEventArgs eventArgs) => _serDataSession != null && !this.IsJumping;

        /// <summary>
        /// A timeout shows the jump-failed dialog; any other failure, including a rejected save in
        /// JumpAsync, shows the no-recordings dialog.
        /// </summary>
        private async Task ExecuteJumpToTimeCommand(DateTimeEventArgs eventArgs)
        {
            try
            {
                this.TimeStamp = await JumpAsync(eventArgs.DateTime).TimeoutAfter(JUMP_TIMEOUT);
                (this.GoLiveCommand as AsyncDelegateCommand)?.RaiseCanExecuteChanged();
                (this.JumpToTimeCommand as AsyncDelegateCommand<DateTimeEventArgs>)?.RaiseCanExecuteChanged();
            }
            catch (TimeoutException ex)
            {
                Log.DebugException(ex);
                this._globalWindowManager.ShowErrorDialog(PhoenixStrings.EditMotionDetectionJumpFailedTitle, PhoenixStrings.EditMotionDetectionJumpFailedMessage);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                this._globalWindowManager.ShowErrorDialog(PhoenixStrings.JumpToTimeNoRecordingsTitle, PhoenixStrings.JumpToTimeNoRecordingsMessage);
            }
        }


        public IAsyncCommand SkipBackCommand { get; private set; }

        /// <summary>
        /// The target time is passed through but ignored by CanExecuteJumpToTimeCommand, so the
        /// conditions are the same as for jumping.
        /// </summary>
        private bool CanExecuteSkipBackCommand()
        {
            // Example: viewing 12:00:30 targets 12:00:00; when live, the target is thirty seconds
            // before the current UTC time.
            DateTime ts = (this.TimeStamp ?? DateTime.UtcNow);
            return CanExecuteJumpToTimeCommand(new DateTimeEventArgs(ts.AddSeconds(-30)));
        }

        private Task ExecuteSkipBackCommand()
        {
            DateTime ts = (this.TimeStamp ?? DateTime.UtcNow);
            return ExecuteJumpToTimeCommand(new DateTimeEventArgs(ts.AddSeconds(-30)));
        }

        public ICommand CloseJumpToTimeCommand { get; private set; }

        private bool CanExecuteCloseJumpToTimeCommand() => this.JumpToTimePopupIsOpen;

        private void ExecuteCloseJumpToTimeCommand()
        {
            this.JumpToTimePopupIsOpen = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true when nothing changed. Otherwise it returns true only if the sensitive-mode
        /// configuration update succeeded. Any other mode stops the session and returns false.
        /// </summary>
        public async Task<bool> UpdateVideoAsync(MotionMode? motionMode, int? contrastSensitivity)
        {
            bool updated = false;
            // Compared before the properties are assigned below, otherwise the values would always
            // match.
            bool hasChanged = _contrastSensitivity != contrastSensitivity || _motionMode != motionMode;
            Log.Debug($"{motionMode} {contrastSensitivity}");

            this.ContrastSensitivity = contrastSensitivity;
            this.MotionDetectionMode = motionMode;
            
            if (!hasChanged)
            {
                return true;
            }

            // The error is cleared only on an actual change.
            this.ErrorMessage = null;

            if (_motionMode == MotionMode.Sensitive)
            {
                // The spinner is cleared only when LoadSnapshotAsync receives a frame.
                this.ShowSpinner = true;
                // Stopping first deletes the old session and cancels its token before the device
                // is reconfigured.
                await StopDataSessionAsync();

                try
                {
                    var motionConfig = new DrareDorConfigMotionModel(_motionMode, _contrastSensitivity);
                    updated = await this._serenityClient.UpdateMotionConfiguration(_dataSourceID, motionConfig);

                    if (updated)
                    {
                        // Created before starting so that a later StopDataSessionAsync can cancel
                        // this start midway.
                        _sessionCancellationSource = new CancellationTokenSource();
                        await this.StartDataSessionAsync(_sessionCancellationSource.Token);
                    }
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }
            }
            else
            {
                updated = false;
                await this.StopDataSessionAsync();
            }

            return updated;
        }

        /// <summary>
        /// Fetches the data source, takes its first secondary-protocol interface and creates an
        /// MJPEG session at the snapshot width and quality. The token is checked after each await.
        /// It then restores any recorded time position and starts the polling timer.
        /// </summary>
        private async Task StartDataSessionAsync(CancellationToken token)
        {
            try
            {
                var dataSource = await this._serenityClient.GetSerDataSource(_dataSourceID, true);
                if (token.IsCancellationRequested)
                {
                    Log.Debug("Cancel requested.");
                    return;
                }

                // A missing interface returns without setting an error message.
                var secondaryInterface = dataSource?.DataInterfaces?.FirstOrDefault(di => di.Protocol == StreamProtocol.Secondary);
                if (secondaryInterface == null)
                {
                    Log.Debug($"No Secondary interface found: {dataSource?.DataInterfaces}");
                    return;
                }

                var overlayTypes = new List<OverlayType>();
                // At most the first listed overlay is requested.
                if (secondaryInterface.Overlays?.Count > 0)
                {
                    overlayTypes.Add(secondaryInterface.Overlays.First());
                }

                var dataSession = new SerNewMjpegDataSession
                {
                    XResolution = (int)this.SnapshotWidth,
                    Quality = SNAPSHOT_QUALITY,
                    Overlays = overlayTypes
                };
                var newSession = await secondaryInterface.CreateMjpegDataSession(dataSession);
                // A session created after cancellation is deleted here, because no stop will run
                // for it.
                if (token.IsCancellationRequested)
                {
                    Log.Debug("Cancel requested.");
                    if (newSession != null)
                    {
                        try
                        {
                            await newSession.DeleteAsync();
                        }
                        catch (Exception deleteEx)
                        {
                            Log.DebugException(deleteEx);
                        }
                    }
                    return;
                }
                this._serDataSession = newSession;

                if (_serDataSession == null)
                {
                    (this.ErrorMessage) = PhoenixStrings.EditMotionDetectionVideoNotAvailable;
                    return;
                }

                // If the user was viewing recorded time, the new session is moved back to that
                // position.
                if (this.TimeStamp != null)
                {
                    this.TimeStamp = await JumpAsync(this.TimeStamp);
                }

                _snapshotRefreshTimer.Start();
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                ErrorMessage = PhoenixStrings.EditMotionDetectionVideoNotAvailable;
            }
        }

        /// <summary>
        /// Stops polling, resets the counters, cancels any pending start, deletes the server
        /// session and disposes the source. The finally block clears both references even if the
        /// delete throws.
        /// </summary>
        private async Task StopDataSessionAsync()
        {
            try
            {
                _snapshotRefreshTimer.Stop();
                _lastSuccessfulSync = null;
                _consecutiveErrors = 0;

                // Cancelled before the delete is awaited, so a concurrent start or poll sees the
                // cancellation during that await.
                _sessionCancellationSource?.Cancel();

                if (this._serDataSession != null)
                {
                    await this._serDataSession.DeleteAsync();
                }

                _sessionCancellationSource?.Dispose();
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
            finally
            {
                _serDataSession = null;
                _sessionCancellationSource = null;
            }
        }

        /// <summary>
        /// Skips the tick if a fetch is already in flight, the session is cancelled, or no session
        /// exists.
        /// </summary>
        private async Task LoadSnapshotAsync()
        {
            if (IsLoading || 
                (_sessionCancellationSource?.IsCancellationRequested ?? false) || 
                _serDataSession == null)
            {
                return;
            }

            try
            {
                this.IsLoading = true;
                BitmapImage snapshot = await this._serDataSession?.GetJpegFrame()
                    .TimeoutAfter(SNAPSHOT_REFRESH_INTERVAL);

                // Re-checked after the await, because a stop may have run while the frame was
                // loading.
                if (_sessionCancellationSource?.IsCancellationRequested ?? false)
                {
                    Log.Debug("Cancel requested");
                    return;
                }
                else if (snapshot != null)
                {
                    // A live session clears TimeStamp; otherwise it is advanced by wall time since
                    // the last assignment. Example: 10:05:00 synced 2.1 s ago becomes 10:05:02.1.
                    if (_serDataSession.IsLive)
                    {
                        this.TimeStamp = null;
                    }
                    else
                    {
                        var now = DateTime.UtcNow;
                        var diff = now.Subtract(_lastSuccessfulSync.Value);
                        this.TimeStamp = this.TimeStamp.Value.Add(diff);
                    }

                    this.ErrorMessage = null;
                    this.Snapshot = snapshot;
                    this.ShowSpinner = false;
                    this._consecutiveErrors = 0;
                }
            }
            catch (SerenityException ex) when (ex.Code == SerenityCode.SessionNotConfigured)
            {
                // just ignore
            }
            catch (SerenityException ex)
            {
                // Both this and the general catch count toward the consecutive-error limit, while
                // SessionNotConfigured is ignored.
                Log.DebugException($"{ex.HttpCode} {ex.Code}", ex);
                this._consecutiveErrors++;
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                this._consecutiveErrors++;
            }
            finally
            {
                this.IsLoading = false;
            }

            // Checked after the finally, so IsLoading is already false when the session is
            // stopped.
            if (_consecutiveErrors > MAX_ERROR_COUNT)
            {
                ErrorMessage = PhoenixStrings.EditMotionDetectionVideoNotAvailable;
                await StopDataSessionAsync();
            }
        }

        /// <summary>
        /// A null time switches the session to live and returns null. Otherwise it sets the time
        /// and speed and saves, returning the session's resulting Time. IsJumping is raised for the
        /// duration, which disables the jump commands.
        /// </summary>
        private async Task<DateTime?> JumpAsync(DateTime? time)
        {
            try
            {
                IsJumping = true;
                Log.Debug($"{time?.ToLocalTime()}");

                // Reaches the caller's catch, which shows an error dialog.
                if (_serDataSession == null)
                    throw new NullReferenceException("null _serDataSession");

                if (time == null)
                {
                    await _serDataSession.GoLiveAsync();
                    return null;
                }

                _serDataSession.Time = time.Value;
                _serDataSession.Speed = 1;
                var result = await this._serDataSession.SaveAsync();

                // An unsuccessful save is surfaced as a SerenityException, which
                // ExecuteJumpToTimeCommand reports as no recordings.
                if (!result.IsSuccess)
                    throw new SerenityException(HttpStatusCode.Forbidden, SerenityCode.NotImplemented);

                // Returns the session's time after the save rather than the requested value.
                return _serDataSession.Time;
            }
            finally
            {
                IsJumping = false;
                // Resetting here keeps failures that happened before the jump from counting toward
                // the stop limit.
                _consecutiveErrors = 0;
            }           
        }
        #endregion
    }
}
