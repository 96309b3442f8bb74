/*
 * Keeps a view model's snapshot image refreshed for a device, preferring an MJPEG data session on
 * the data source's Secondary interface and falling back to the recording server's snapshot.
 * Initialize must be called once, then Start once; Start runs StartVideoAsync, which opens the
 * session, optionally jumps to the view model's TimeStamp and polls for a first frame. After that
 * a one-shot timer drives RefreshSnapshotAsync, which re-arms it after each load. Frames are
 * frozen and rescaled by NormalizeImage before reaching the view model, and Dispose stops the
 * timer, cancels pending work and deletes the session.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Dranetia.Phoenix.Common.Analytics;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Exceptions;
using System.Threading;
using Timer = System.Timers.Timer;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics
{
    public class VideoHelper : IVideoHelper, IDisposable
    {
        private static readonly double SNAPSHOT_REFRESH_INTERVAL_MS = 2000;
        /// <summary>
        /// Threshold for _consecutiveErrors; the check in LoadNextImageAsync uses "greater than",
        /// so it trips on the 11th straight failure.
        /// </summary>
        private static readonly int MAX_ERROR_COUNT = 10;
        private static readonly int SNAPSHOT_QUALITY = 1;
        /// <summary>
        /// Upper bound applied through TimeoutAfter to each data-session frame fetch and to each
        /// playback Refresh.
        /// </summary>
        private static TimeSpan SNAPSHOT_TIMEOUT = TimeSpan.FromSeconds(2);
        internal static TimeSpan JUMP_TIMEOUT = TimeSpan.FromSeconds(5);
        /// <summary>
        /// Target pixel height used by NormalizeImage and InitializeImageSize; it is compared with
        /// image heights, not widths.
        /// </summary>
        private static readonly double MIN_HORIZONTAL_RESOLUTION = 2160;

        private bool _initialized;
        private ISupportVideoHelper _viewModel;
        private readonly IClientServiceRouter _clientServiceRouter;
        private ICanConfig _device;
        private readonly IDispatcher _dispatcher;
        private Timer _snapshotRefreshTimer;
        /// <summary>
        /// Counts failed loads since the last shown snapshot; reset by a successful load, by
        /// StopDataSessionAsync and at the end of JumpAsync.
        /// </summary>
        private int _consecutiveErrors;
        /// <summary>
        /// Set while StartDataSessionAsync is running, so that a second concurrent call returns
        /// null instead of opening another session.
        /// </summary>
        private bool _startingDataSession;
        private CancellationTokenSource _videoCancellationSource;
        private ISerDataSession _serDataSession;
        /// <summary>
        /// Guards LoadNextImageAsync against overlapping runs from the timer, StartVideoAsync and
        /// JumpAsync; a call made while one is in flight returns at once without loading.
        /// </summary>
        private bool _isLoadingNextImage;
        /// <summary>
        /// Desired output size for NormalizeImage; a zero or negative dimension means it is derived
        /// from a suitable frame.
        /// </summary>
        private Size _imageSize;
        private bool _isStarted;
        /// <summary>
        /// True if a data source session has been initiated for this VideoHelper instance.
        /// </summary>
        public bool HasDataSession => _serDataSession != null;

        /// <summary>
        /// True only while JumpAsync runs; its finally block clears it even when the jump throws.
        /// </summary>
        public bool IsJumping { get; private set; }

        public VideoHelper(IClientServiceRouter clientServiceRouter, IDispatcher dispatcher)
        {
            _clientServiceRouter = clientServiceRouter;
            _dispatcher = dispatcher;
        }

        public void Initialize(ISupportVideoHelper viewModel, ICanConfig device)
        {
            // Initialize may run only once per instance; a second call throws.
            if (_initialized)
            {
                throw new Exception("Already initialized");
            }

            _initialized = true;

            _viewModel = viewModel;
            _device = device;
        }

        public void Start(Size imageSize)
        {
            // Start needs the view model and device from Initialize and may run only once, since
            // it creates the timer and cancellation source that Dispose tears down.
            if (!_initialized)
            {
                throw new Exception("Initialize() must be called first.");
            }

            if (_isStarted)
            {
                throw new Exception("Already started");
            }

            _imageSize = imageSize;
            _isStarted = true;

            _snapshotRefreshTimer = new Timer(SNAPSHOT_REFRESH_INTERVAL_MS);
            _snapshotRefreshTimer.Elapsed += OnSnapshotRefreshTimerElapsed;
            // With AutoReset off the timer fires once; RefreshSnapshotAsync and StartVideoAsync
            // restart it after each load, so the 2000 ms interval runs from the end of one load to
            // the next fire and loads never pile up.
            _snapshotRefreshTimer.AutoReset = false;

            _videoCancellationSource = new CancellationTokenSource();
            // StartVideoAsync is not awaited here; it stops the timer itself and starts it again
            // in its finally block.
            StartVideoAsync(_videoCancellationSource.Token).RunAsync();
        }

        public void Dispose()
        {
            // Clearing _isStarted first makes running loads treat themselves as canceled and keeps
            // RefreshSnapshotAsync and StartVideoAsync from re-arming the timer.
            _isStarted = false;

            try
            {
                if (_snapshotRefreshTimer != null)
                {
                    _snapshotRefreshTimer.Stop();
                    _snapshotRefreshTimer.Elapsed -= OnSnapshotRefreshTimerElapsed;
                    _snapshotRefreshTimer.Dispose();
                    _snapshotRefreshTimer = null;
                }

                var videoCancellationSource = _videoCancellationSource;
                if (videoCancellationSource != null)
                {
                    // Canceling makes StartVideoAsync and LoadNextImageAsync stop at their next
                    // token check.
                    videoCancellationSource.Cancel();
                    videoCancellationSource.Dispose();
                }

                StopDataSessionAsync().RunAsync();
            }
            finally
            {
                _videoCancellationSource = null;
            }
        }

        private void OnSnapshotRefreshTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so this refresh runs off
            // the UI thread.
            RefreshSnapshotAsync().RunAsync();
        }

        public async Task RefreshSnapshotAsync()
        {
            if (!_isStarted)
            {
                return;
            }

            try
            {
                await LoadNextImageIfNeededAsync(_videoCancellationSource.Token);
            }
            finally
            {
                // Re-arms the one-shot timer only while still started, so after Dispose the
                // refresh chain ends.
                if (_isStarted)
                {
                    _snapshotRefreshTimer.Start();
                }
            }
        }

        private async Task StartVideoAsync(CancellationToken token)
        {
            // Periodic refresh is paused while the session is rebuilt, so timer-driven loads
            // cannot interleave with the start sequence.
            _snapshotRefreshTimer.Stop();

            try
            {
                _viewModel.ErrorMessage = null;
                _viewModel.ShowSpinner = true;

                // Any previous session is deleted first, which also resets _consecutiveErrors.
                await StopDataSessionAsync();

                try
                {
                    // A null result (no data source, no Secondary interface, a failure, or a start
                    // already in progress) leaves _serDataSession null, so later loads use the
                    // recording-server snapshot.
                    _serDataSession = await StartDataSessionAsync(token);

                    // If Dispose canceled while the session was being created, the new session is
                    // deleted here, because Dispose's own StopDataSessionAsync may have run before
                    // it was assigned.
                    if (token.IsCancellationRequested)
                    {
                        await StopDataSessionAsync();
                        return;
                    }

                    // If we have a data session and the user wants to jump back to a previous time then jump back instead of going live.
                    if (_serDataSession != null && _viewModel.AllowPlayback && _viewModel.TimeStamp != null)
                    {
                        // JumpAsync returns the time actually reached, or null when it went live,
                        // and that replaces the requested TimeStamp.
                        _viewModel.TimeStamp = await JumpAsync(_viewModel.TimeStamp);

                        if (token.IsCancellationRequested)
                        {
                            return;
                        }
                    }

                    // Polls for the first frame: each failed attempt waits 1000 ms, and the tenth
                    // pass through the loop ends it with the not-available message and the spinner
                    // hidden.
                    int retryCount = 0;
                    // use a while loop instead of do-while loop to remove waiting or stuck for initial pushed event.
                    while (_viewModel.Snapshot == null)
                    {
                        await LoadNextImageAsync(token);

                        if (token.IsCancellationRequested)
                        {
                            return;
                        }

                        // If we could not get the next image, retry
                        if (_viewModel.Snapshot == null)
                        {
                            await Task.Delay(1000);
                            if (token.IsCancellationRequested)
                            {
                                return;
                            }
                        }

                        retryCount++;
                        if (retryCount >= 10)
                        {
                            _viewModel.ShowSpinner = false;
                            _viewModel.ErrorMessage = _viewModel.VideoNotAvailableMessage;
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors from starting, jumping or the first loads are only logged; the
                    // finally block still re-arms the timer, so timer-driven refreshes keep
                    // trying.
                    Log.DebugException(ex);
                }
            }
            finally
            {
                if (_isStarted)
                {
                    _snapshotRefreshTimer.Start();
                }
            }
        }

        private async Task<ISerDataSession> StartDataSessionAsync(CancellationToken token)
        {
            try
            {
                if (_startingDataSession)
                {
                    return null;
                }
                _startingDataSession = true;

                var serDataSource = await _clientServiceRouter.GetSerDataSource(_viewModel.DataSourceId);
                if (serDataSource == null)
                {
                    // There is no data source
                    return null;
                }

                if (token.IsCancellationRequested)
                {
                    Log.Debug("Cancel requested.");
                    return null;
                }
                
                // Try to find the Secondary interface
                ISerDataInterface secondaryDataInterface =
                    serDataSource.DataInterfaces?.FirstOrDefault(di => di.Protocol == StreamProtocol.Secondary);

                // If not found, then we can't get a data source
                if (secondaryDataInterface == null)
                {
                    Log.Debug($"No Secondary interface found: {serDataSource?.DataInterfaces}");
                    return null;
                }

                // Reached only with a Secondary-protocol interface, since a null DataInterfaces
                // list also ends in the null return above; the MJPEG session is requested at
                // SNAPSHOT_QUALITY.
                var newDataSession = new SerNewMjpegDataSession();
                newDataSession.Quality = SNAPSHOT_QUALITY;
                return await secondaryDataInterface.CreateMjpegDataSession(newDataSession);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                // Exceptions are logged and shown as the not-available message; null is then
                // returned from the end of the method.
                _viewModel.ErrorMessage = _viewModel.VideoNotAvailableMessage;
            }
            finally
            {
                _startingDataSession = false;
            }

            return null;
        }

        private async Task StopDataSessionAsync()
        {
            try
            {
                // The local copy fixes which instance is deleted even if the field changes during
                // the await.
                var serDataSession = _serDataSession;
                if (serDataSession != null)
                {
                    await serDataSession.DeleteAsync();
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
            finally
            {
                // The field and the counter are reset even when DeleteAsync throws, so a failed
                // delete does not leave the old session in use.
                _consecutiveErrors = 0;
                _serDataSession = null;
            }
        }

        private async Task LoadNextImageIfNeededAsync(CancellationToken token)
        {
            // With no session or a live one, a frame is pulled now; in playback only the session's
            // Refresh is called, and its failures are logged without touching _consecutiveErrors.
            if (_serDataSession == null || _serDataSession.IsLive)
            {
                await LoadNextImageAsync(token);
            }
            else
            {
                // We're in playback.
                try
                {
                    await _serDataSession.Refresh().TimeoutAfter(SNAPSHOT_TIMEOUT);
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }
            }
        }

        private async Task LoadNextImageAsync(CancellationToken token)
        {
            if (_isLoadingNextImage)
            {
                return;
            }

            // A canceled or stopped load counts as an error, which feeds the MAX_ERROR_COUNT check
            // in the finally block.
            if (!_isStarted || token.IsCancellationRequested)
            {
                // We are canceled, bail out
                _consecutiveErrors++;
                return;
            }

            // Records whether the frame came from the data session; this decides below whether
            // TimeStamp is cleared and whether time jumps are allowed.
            bool usingDataSession = false;

            _isLoadingNextImage = true;

            try
            {
                BitmapImage snapshot;

                if (_serDataSession != null)
                {
                    // A SerenityException from the frame fetch always falls through to the
                    // recording-server snapshot, and only non-Forbidden codes are logged and
                    // counted; any other exception type goes to the outer catch and counts as one
                    // error, with no fallback.
                    usingDataSession = true;
                    try
                    {
                        // Use the data source we just started
                        snapshot = await _serDataSession.GetJpegFrame().TimeoutAfter(SNAPSHOT_TIMEOUT);
                    }
                    catch (SerenityException ex)
                    {
                        // HTTP_403_FORBIDDEN is a mostly normal condition that will occur frequently when
                        // in the process of converting a data session into an event.
                        if (ex.Code != SerenityCode.PTX_HTTP_403_FORBIDDEN)
                        {
                            Log.DebugException($"{ex.HttpCode} {ex.Code}", ex);

                            // Only count errors if the data session isn't transitioning to an event.
                            _consecutiveErrors++;
                        }

                        // If we can't get a snapshot from the device data source then fall back to the snapshot from the recording server.
                        try
                        {
                            // A fallback frame clears usingDataSession, so it is treated as live:
                            // TimeStamp is cleared and time jumps are disabled.
                            var snapshotAndEvent = await _clientServiceRouter.GetSnapshot(_device);
                            snapshot = snapshotAndEvent.Image;
                            usingDataSession = false;
                        }
                        catch (Exception sexception)
                        {
                            Log.DebugException(sexception);
                            _consecutiveErrors++;
                            return;
                        }
                    }
                }
                else
                {
                    // Fall back to the snapshot from recording server
                    try
                    {
                        var snapshotAndEvent = await _clientServiceRouter.GetSnapshot(_device);
                        snapshot = snapshotAndEvent.Image;
                    }
                    catch (Exception ex)
                    {
                        Log.DebugException(ex);
                        _consecutiveErrors++;
                        return;
                    }
                }
               
                // _isStarted and the token are checked again because Dispose may have run during
                // the awaits above; a late frame is then dropped and counted as an error.
                if (!_isStarted)
                {
                    // We are canceled, bail out
                    _consecutiveErrors++;
                    return;
                }

                if (token.IsCancellationRequested)
                {
                    _consecutiveErrors++;
                    return;
                }

                if (snapshot != null)
                {
                    // TimeStamp is kept only for a data-session frame taken while the session is
                    // in playback.
                    if (!usingDataSession || _serDataSession.IsLive)
                    {
                        // Clear the time stamp when LIVE or not using data session
                        _viewModel.TimeStamp = null;
                    }
                    _viewModel.ErrorMessage = null;
                    // Time jumps are offered only for data-session frames, and only when the view
                    // model allows playback.
                    SetSnapshot(snapshot, usingDataSession && _viewModel.AllowPlayback);
                    _viewModel.ShowSpinner = false;
                    _consecutiveErrors = 0;
                }
                else
                {
                    _consecutiveErrors++;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                _consecutiveErrors++;
            }
            finally
            {
                // With nothing on screen, the 11th straight error shows the not-available message
                // and deletes the session, which also resets the count; later loads then use the
                // recording-server snapshot.
                if (_viewModel.Snapshot == null && _consecutiveErrors > MAX_ERROR_COUNT)
                {
                    _viewModel.ErrorMessage = _viewModel.VideoNotAvailableMessage;
                    await StopDataSessionAsync();
                }

                // Cleared last, after any session delete, so no other load starts until this one
                // has fully finished.
                _isLoadingNextImage = false;
            }
        }

        private void SetSnapshot(BitmapImage snapshot, bool isTimeJumpAllowed)
        {
            _viewModel.Snapshot = NormalizeImage(snapshot);
            _viewModel.IsTimeJumpAllowed = isTimeJumpAllowed;
        }

        private BitmapSource NormalizeImage(BitmapImage image)
        {
            // Freezing makes the bitmap read-only and usable from threads other than the one that
            // created it, and loads here can run on timer threads.
            if (image.CanFreeze)
            {
                image.Freeze();
            }

            var desiredSize = new Size(_imageSize.Width, _imageSize.Height);

            // With no desired size yet, an image shorter than MIN_HORIZONTAL_RESOLUTION sets one:
            // a 1280x720 frame gives a factor of 2160/720 = 3 and a size of 3840x2160.
            if (desiredSize.Width <= 0 || desiredSize.Height <= 0)
            {
                if (image.PixelHeight < MIN_HORIZONTAL_RESOLUTION)
                {
                    desiredSize = InitializeImageSize(image);
                }
            }

            // A size that is still unset means the frame was at least 2160 pixels high, so it is
            // returned unscaled.
            if (desiredSize.Width <= 0 || desiredSize.Height <= 0)
            {
                return image;
            }

            if (image.PixelWidth == desiredSize.Width && image.PixelHeight == desiredSize.Height)
            {
                return image;
            }

            double scaleX = desiredSize.Width / image.PixelWidth;
            double scaleY = desiredSize.Height / image.PixelHeight;

            // Without analytic behaviors the aspect ratio is kept: an 800x600 target for a
            // 1280x720 frame gives scales 0.625 and 0.833, so it becomes 3840x2160 with both
            // scales 3. With behaviors, the target is used as given, even if that stretches the
            // image.
            if (!_viewModel.AnalyticBehaviors.Any())
            {
                if (scaleX != scaleY || desiredSize.Height < MIN_HORIZONTAL_RESOLUTION)
                {
                    desiredSize = InitializeImageSize(image);
                    scaleX = desiredSize.Width / image.PixelWidth;
                    scaleY = desiredSize.Height / image.PixelHeight;
                }
            }

            ScaleTransform transform = new ScaleTransform(scaleX, scaleY);
            // The transformed bitmap is copied into a WriteableBitmap and then frozen like the
            // source.
            BitmapSource newImage = new WriteableBitmap(new TransformedBitmap(image, transform));

            if (newImage.CanFreeze)
            {
                newImage.Freeze();
            }

            return newImage;
        }

        private Size InitializeImageSize(BitmapImage image)
        {
            // Makes the height equal MIN_HORIZONTAL_RESOLUTION while keeping the aspect ratio, and
            // stores the result in _imageSize, so later frames target the same size.
            double scaleFactor = MIN_HORIZONTAL_RESOLUTION / image.PixelHeight;
            double width = image.PixelWidth * scaleFactor;
            double height = image.PixelHeight * scaleFactor;
            _imageSize = new Size(width, height);

            return _imageSize;
        }

        /// <summary>
        /// Jump to a specified time in the data source.
        /// </summary>
        /// <param name="time">The time</param>
        /// <returns>The time actually jumped to or null if unable to jump to that time</returns>
        public async Task<DateTime?> JumpAsync(DateTime? time)
        {
            IsJumping = true;
            try
            {
                Log.Debug($"{time?.ToLocalTime()}");

                // A jump needs an open data session; without one the method throws before changing
                // anything.
                if (_serDataSession == null)
                {
                    throw new NullReferenceException("null _serDataSession");
                }

                // A null time, or playback that is not allowed, switches the session to live and
                // returns null, which StartVideoAsync writes back to TimeStamp.
                if (time == null || !_viewModel.AllowPlayback)
                {
                    await _serDataSession.GoLiveAsync();
                    return null;
                }

                _serDataSession.Time = time.Value;
                _serDataSession.Speed = 1.0;

                var response = await _serDataSession.SaveAsync();
                if (!response.IsSuccess)
                {
                    // A failed save is raised as a Forbidden SerenityException; StartVideoAsync
                    // catches and logs it.
                    throw new SerenityException(HttpStatusCode.Forbidden, SerenityCode.PTX_HTTP_403_FORBIDDEN);
                }

                // Wait for a complete jump operation to get the actual image
                await LoadNextImageAsync(_videoCancellationSource.Token);

                // Time is read after the frame load, so the caller gets the time the session
                // actually reached; if a load was already running, that load call returned at once
                // without waiting.
                return _serDataSession.Time;
            }
            finally
            {
                IsJumping = false;
                // The counter is cleared even on failure, so errors around the jump do not push
                // later loads toward the MAX_ERROR_COUNT cutoff.
                _consecutiveErrors = 0;
            }
        }
    }
}
