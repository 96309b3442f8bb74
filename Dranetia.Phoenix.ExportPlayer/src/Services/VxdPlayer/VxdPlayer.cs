/*
 * Acts as the clip player. Each playback call is forwarded to the current state object (no file,
 * playing or paused), and that state decides what the call does. The player itself holds the
 * shared playback state, raises the playback events and routes mouse input to a PTZ handler chosen
 * by camera type. Pause, Play and Seek are serialized through a one-slot semaphore, while
 * OpenClip, Stop, the step methods and OnPositionChanged are not. Position timestamps come from
 * the shared state's timestamp provider for the current controller, and the subscription is
 * renewed whenever the controller changes. ClipStartTime and endReceived are static, so every
 * instance shares them.
 */
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.ExportPlayer.DataTypes;
using Dranetia.Phoenix.ExportPlayer.Messages;
using Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.Ptz;
using Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer.States;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Tucson.Extensions;
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using IScheduler = System.Reactive.Concurrency.IScheduler;
using Dranetia.Phoenix.UI.Tucson.Core.Recovery;
using Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.ExportPlayer.Services.VxdPlayer
{
    internal class VxdPlayer : IVxdPlayer
    {
        /// <summary>
        /// Set by OpenClip to the clip's metadata start time. Position returns it until a real
        /// timestamp has arrived.
        /// </summary>
        public static DateTime ClipStartTime;

        public static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Starts as an empty disposable so SubscribeToTimestampUpdates can dispose it without a
        /// null check on its first call.
        /// </summary>
        private IDisposable _timestampSubscription = Disposable.Empty;

        private readonly IScheduler _scheduler;

        /// <summary>
        /// One slot only, so Pause, Play and Seek run one at a time against the current state, even
        /// across their awaits. A second call waits until the first state task has completed.
        /// </summary>
        private SemaphoreSlim _stateChangeSync = new SemaphoreSlim(1);

        /// <summary>
        /// Static, so it is shared across instances. OnError sets it when the stream reports that
        /// no video is available.
        /// </summary>
        public static bool endReceived = false;

        public event EventHandler<double> LengthChanged;

        public event EventHandler<double> PositionChanged;

        public event EventHandler<EndReachedEventArgs> EndReached;

        public event EventHandler MediaChanged;

        public event EventHandler Stopped;

        public event EventHandler Playing;

        public event EventHandler Paused;

        public SharedState SharedState { get; }

        public IVxdState NoFileState { get; private set; }

        public IVxdState PlayState { get; private set; }

        public IVxdState PauseState { get; private set; }

        /// <summary>
        /// Publicly settable so the current state can be replaced from outside. Stop resets it to
        /// NoFileState.
        /// </summary>
        public IVxdState State { get; set; }

        public ICanPtz Ptz { get; set; }

        /// <summary>
        /// The controller-changed handler is attached before the first subscription attempt. If no
        /// controller exists yet, the subscription is made later when one is set. States receive
        /// this player, and playback starts in NoFileState.
        /// </summary>
        public VxdPlayer(SharedState sharedState, IScheduler scheduler)
        {
            _scheduler = scheduler;
            SharedState = sharedState;
            SharedState.TucsonControllerChanged += SharedState_TucsonControllerChanged;
            NoFileState = new NoFileState(this);
            PlayState = new PlayState(this);
            PauseState = new PauseState(this);

            State = NoFileState;

            SubscribeToTimestampUpdates();
        }

        public DateTime Position
        {
            get
            {
                // DateTime.MinValue in LastTime means no timestamp has arrived yet, so the clip
                // start stands in. For example, right after opening a clip starting at 10:00:00,
                // Position is 10:00:00.
                if (SharedState.LastTime.Equals(DateTime.MinValue)) return ClipStartTime;
                else return SharedState.LastTime;
            }
        }

        /// <summary>
        /// Gets the current play rate of the shared state.
        /// </summary>
        public double PlayRate => SharedState.PlayRate;

        /// <summary>
        /// Enables and disables video bounding boxes
        /// </summary>
        public bool Overlays
        {
            get
            {
                return SharedState.Overlays;
            }
            set
            {
                // Only a real change is applied. With no controller, only the shared value changes
                // and no visibility call is made.
                if (SharedState.Overlays != value)
                {
                    SharedState.Overlays = value;
                    if (SharedState.TucsonController != null)
                    {
                        SharedState.TucsonController.SetOverlayVisibility(SharedState.Overlays, true);
                    }
                }
            }
        }

        /// <summary>
        /// Enables and disables analytic drawing data overlay
        /// </summary>
        public bool AnalyticsDrawingDataOverlay
        {
            get
            {
                return SharedState.AnalyticsDrawingDataOverlay;
            }
            set
            {
                if (SharedState.AnalyticsDrawingDataOverlay != value)
                {
                    SharedState.AnalyticsDrawingDataOverlay = value;
                    if (SharedState.TucsonController != null)
                    {
                        SharedState.TucsonController.ShowAnalyticsDrawingDataOverlay(SharedState.AnalyticsDrawingDataOverlay);
                    }
                }
            }
        }

        /// <summary>
        /// Enables and disables simple motion overlay
        /// </summary>
        public bool SimpleMotionOverlay
        {
            get
            {
                return SharedState.SimpleMotionOverlay;
            }
            set
            {
                if (SharedState.SimpleMotionOverlay != value)
                {
                    SharedState.SimpleMotionOverlay = value;
                    if (SharedState.TucsonController != null)
                    {
                        SharedState.TucsonController.ShowSimpleMotionOverlay(SharedState.SimpleMotionOverlay);
                    }
                }
            }
        }

        /// <summary>
        /// Optera immersive position indicator
        /// </summary>
        public bool OpteraImmersivePositionIndicator
        {
            get
            {
                return SharedState.OpteraImmersivePositionIndicator;
            }
            set
            {
                if (SharedState.OpteraImmersivePositionIndicator != value)
                {
                    SharedState.OpteraImmersivePositionIndicator = value;
                    // Only an Optera PTZ handler receives the indicator setting. For other camera
                    // types the value is only stored.
                    if (Ptz is PtzOptera optera)
                    {
                        optera.SetImmersivePositionIndicator(SharedState.OpteraImmersivePositionIndicator);
                    }
                }
            }
        }

        /// <summary>
        /// Two separate try blocks ensure that a failing Reset still returns the player to
        /// NoFileState and raises Stopped. Exceptions are logged at debug level and never reach the
        /// caller.
        /// </summary>
        public async Task Stop()
        {
            try
            {
                await SharedState.Reset();
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
            try
            {
                State = NoFileState;

                FireStopped();
            }
            catch(Exception e)
            {
                Log.DebugException(e);
            }
        }

        public void FireLengthChanged(double value)
        {
            LengthChanged?.Invoke(this, value);
        }

        public void FirePositionChanged(double value)
        {
            PositionChanged?.Invoke(this, value);
        }

        /// <summary>
        /// previousRate carries the play rate in effect when the end was hit. It defaults to 0 when
        /// the caller gives none.
        /// </summary>
        public void FireEndReached(double previousRate = 0)
        {           
            var playbackData = new EndReachedEventArgs();
            playbackData.LastPlaySpeed = previousRate;
            EndReached?.Invoke(this, playbackData);            
        }

        public void FireStopped()
        {
            Stopped?.Invoke(this, EventArgs.Empty);
        }

        public void FirePlaying()
        {
            Playing?.Invoke(this, EventArgs.Empty);
        }

        public void FirePaused()
        {
            Paused?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The handler is rebuilt from the current camera type each time. Types other than Optera,
        /// Evolution and Default leave Ptz null, so the mouse handlers then do nothing.
        /// </summary>
        public void EnablePtz()
        {
            Ptz = null;
            if (SharedState.CameraType == ExportType.Optera)
            {
                Ptz = new PtzOptera(SharedState);
            }
            else if (SharedState.CameraType == ExportType.Evolution)
            { 
                Ptz = new PtzEvolution(SharedState);
            }
            else if (SharedState.CameraType == ExportType.Default)
            {
                Ptz = new PtzDigital(SharedState, SharedState.ZoomMapViewModel);
            }
        }

        public async Task Pause()
        {
            await _stateChangeSync.WaitAsync();
            try
            {
                await State.Pause();
            }
            finally
            {
                _stateChangeSync.Release();
            }
        }

        /// <summary>
        /// Duration and start time are stored before the state handles the clip, so the state can
        /// already use them. For example, a start of 10:00:00 and an end of 10:05:00 give a
        /// ClipDuration of five minutes. PTZ is chosen only after the state has opened the clip.
        /// </summary>
        public async Task OpenClip(ExportClipFileInfo exportClip)
        {
            SharedState.ClipDuration = exportClip.Metadata.EndTime - exportClip.Metadata.StartTime;
            ClipStartTime = exportClip.Metadata.StartTime;
            await State.OpenClip(exportClip);
            EnablePtz();
        }

        public async Task Play(double rate)
        {
            await _stateChangeSync.WaitAsync();
            try
            {
                await State.Play(rate);
            }
            finally
            {
                _stateChangeSync.Release();
            }
        }

        public async Task Seek(double percent)
        {
            await _stateChangeSync.WaitAsync();
            try
            {
                await State.Seek(percent);
            }
            finally
            {
                _stateChangeSync.Release();
            }
        }

        /// <summary>
        /// Not guarded by the semaphore. ConfigureAwait(false) lets the continuation run off the
        /// calling context, such as the UI thread.
        /// </summary>
        public async Task OnPositionChanged(DateTime time)
        {
            await State.OnPositionChanged(time).ConfigureAwait(false);
        }

        /// <summary>
        /// Mouse input goes to the PTZ handler only when one exists for the clip's camera type.
        /// </summary>
        public void OnMouseWheel(Size size, MouseWheelEventArgs e)
        {
            Ptz?.OnMouseWheel(size, e);
        }

        public void OnMouseLeftButtonDown(Size size, MouseButtonEventArgs e)
        {
            Ptz?.OnMouseLeftButtonDown(size, e);
        }

        public void OnMouseLeftButtonUp(Size size, MouseButtonEventArgs e)
        {
            Ptz?.OnMouseLeftButtonUp(size, e);
        }

        public void OnMouseMove(Size size, MouseEventArgs e)
        {
            Ptz?.OnMouseMove(size, e);
        }

        public void OnMouseDoubleClick(Size size, MouseButtonEventArgs e)
        {
            Ptz?.OnMouseDoubleClick(size, e);
        }

        public void OnOut()
        {
        }

        public void OnVideoCellChange(double aspectRatio)
        {
        }        

        public void OnDegraded(VideoDegradedMessage message)
        {
        }

        /// <summary>
        /// NoVideoAvailable is handled by setting endReceived and pushing a default DateTime
        /// through the current state without awaiting it. Any other error gets a new
        /// StreamErrorHandler for that message to attempt recovery. The method always completes
        /// synchronously.
        /// </summary>
        public Task OnError(BasicStreamErrorMessage message)
        {
            if(message.StreamError.Equals(StreamError.NoVideoAvailable) == true)
            {
                endReceived = true;
                _ = OnPositionChanged(default(DateTime));
            }
            else
            {
                Dranetia.Phoenix.UI.Tucson.Core.Recovery.StreamErrorHandler errorHandler = new UI.Tucson.Core.Recovery.StreamErrorHandler(SharedState, message.Info, _scheduler);
                errorHandler.AttemptRecovery();
            }
            return Task.CompletedTask;
        }

        //events from general controller
        public void OnRebufferingStarted(NodaTime.Instant time)
        {
        }

        public void OnBufferingPercentChange(int percentBuffered)
        {
        }

        public bool IsValidMessageRecipient(int videoId)
        {
            return SharedState.TucsonController.IsValidForVideoId(videoId);
        }

        /// <summary>
        /// Returns a null snapshot when no controller is set.
        /// </summary>
        public Task<SnapshotInfo> TakeSnapshot(CancellationToken cancelTok)
        {
            if(SharedState.TucsonController != null)
            {
                return SharedState.TucsonController.TakeStreamSnapshot(cancelTok);
            }
            else
            {
                return Task.FromResult<SnapshotInfo>(null);
            }            
        }

        /// <summary>
        /// State is read again after Pause is awaited. If pausing switched the state, the step goes
        /// to the new state.
        /// </summary>
        public async Task StepForward()
        {
            await State.Pause();
            await State.StepForward();
        }

        public async Task StepBackward()
        {
            await State.Pause();
            await State.StepBackward();
        }
        /// <summary>
        /// The previous subscription is disposed first so that at most one is active. Each
        /// timestamp is converted to a UTC DateTime and passed to OnPositionChanged, which runs
        /// without being awaited.
        /// </summary>
        private void SubscribeToTimestampUpdates()
        {
            _timestampSubscription.Dispose();
            if (SharedState.TucsonController == null)
            {
                Log.Info(string.Format("{0} is null. Subscription will occur when controller is set.", nameof(SharedState.TucsonController)));
                return;
            }

            _timestampSubscription = SharedState.TimestampProvider.Subscribe(SharedState.TucsonController.Id,
                t =>
                {
                    OnPositionChanged(t.Time.ToDateTimeUtc()).RunAsync();
                });
        }

        /// <summary>
        /// Resubscribes against the new controller's Id.
        /// </summary>
        private void SharedState_TucsonControllerChanged(object sender, EventArgs e)
        {
            SubscribeToTimestampUpdates();
        }
    }
}
