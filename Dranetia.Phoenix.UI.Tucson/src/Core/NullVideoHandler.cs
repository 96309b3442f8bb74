/*
 * A video handler that shows no video and sends nothing to a decoder. It only tracks playback
 * requests in LastRequestedPlayParameter, which a TimestampSpoofer reads through a delegate to
 * produce stream timestamps. SetImageable is the starting point: it raises Added, completes the
 * VideoAdded task and starts the spoofer. Play, Pause, StepForward, StepBackward and Queue only
 * rewrite the tracked parameter. Delete disposes the spoofer and cancels VideoAdded if it is still
 * pending. Most other operations complete immediately or return default values.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Functional.Option;
using NodaTime;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using Dranetia.Phoenix.UI.Tucson.Transport;

// ReSharper disable once CheckNamespace
namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public class NullVideoHandler : VideoHandlerBase
    {
        private readonly IClock _clock;
        /// <summary>
        /// Completed with true by the first SetImageable, or cancelled by Delete. Both use TrySet,
        /// so whichever happens first wins and later calls neither throw nor change the outcome.
        /// </summary>
        private readonly TaskCompletionSource<bool> _initialVideoAdd;
        private readonly IReceiveStreamMessages _messageReceiver;
        private readonly TimestampSpoofer _spoofer;

        private VideoRotation _rotation;

        public override Task VideoAdded => _initialVideoAdd.Task;

        public NullVideoHandler(PlayParameter initialPlayParameter,
                                IClock clock,
                                VideoRotation rotation,
                                IReceiveStreamMessages messageReceiver,
                                ITimestampProvider timestampProvider,
                                System.Reactive.Concurrency.IScheduler scheduler) : base(initialPlayParameter)
        {
            // Gets the scheduler, clock and timestamp provider it needs here, but timestamp
            // updates are started only later, in SetImageable.
            _spoofer = new TimestampSpoofer(scheduler, clock, timestampProvider);
            _rotation = rotation;
            _clock = clock;
            _messageReceiver = messageReceiver;
            _initialVideoAdd = new TaskCompletionSource<bool>();
        }

        public override event EventHandler Added;

        public override async Task SetImageable(IImageable imageable)
        {
            // Awaited first, so the base class has handled the imageable before Added is raised
            // and before the spoofer is given Imageable.
            await base.SetImageable(imageable);

            OnAdded();
            // On a repeated SetImageable the task is already complete and this is a no-op, but
            // Added is raised again and StartTimestampUpdate is called again.
            _initialVideoAdd.TrySetResult(true);

            // Start updating the stream timestamp using the monitor's last have imageable
            _spoofer.StartTimestampUpdate(Imageable, () => LastRequestedPlayParameter);

        }

        protected virtual void OnAdded()
        {
            Added?.Invoke(this, EventArgs.Empty);
        }

        public override Task Delete()
        {
            // The spoofer is disposed before the task is cancelled, so timestamp updates for this
            // handler stop first.
            _spoofer.Dispose();
            Log.Debug("Cancelling video add task in case it's still running.");
            // Has no effect if SetImageable already completed the task; otherwise anything
            // awaiting VideoAdded sees a cancelled task.
            _initialVideoAdd.TrySetCanceled();
            return base.Delete();
        }

        public override VideoDetail GetVideoDetail()
        {
            return VideoDetail.Default;
        }

        public override Task UpdateVideoInformation(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public override Task EnableDisableLiveTimestamp(bool enable)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// waitForVideoOut is ignored. The request is merged into the tracked parameter, the same
        /// object the spoofer's delegate returns.
        /// </summary>
        public override Task Play(PlayParameter param, bool waitForVideoOut = false)
        {
            // Update the last play parameter.
            LastRequestedPlayParameter.Update(param);

            return Task.CompletedTask;
        }

        public override Task Pause(Instant time)
        {
            // Edits the tracked parameter in place instead of replacing it: the anchor becomes the
            // pause instant and speed drops to 0.0.
            LastRequestedPlayParameter.Anchor = time;
            LastRequestedPlayParameter.DecoderOperation = DecoderOperation.Pause;
            LastRequestedPlayParameter.Speed = 0.0;

            return Task.CompletedTask;
        }

        public override Task Reset()
        {
            // Raises Added again but leaves the VideoAdded task and the spoofer as they are.
            OnAdded();
            return Task.CompletedTask;
        }

        public override Task ShowHideSpinner(bool show)
        {
            return Task.CompletedTask;
        }

        public override Task StepForward(Instant anchor)
        {
            // Keeps the tracked parameter's Initiated value and applies through Update directly,
            // whereas StepBackward stamps the current clock instant and goes through Queue.
            var playParameter = new PlayParameter(0.0, anchor, LastRequestedPlayParameter.Initiated, 
                DecoderOperation.StepForward, 1.0);
            LastRequestedPlayParameter.Update(playParameter);

            return Task.CompletedTask;
        }

        public override Task StepFrameForward()
        {
            // We don't know the frame rate, so do nothing
            return Task.CompletedTask;
        }

        public override Task StepBackward(Instant anchor)
        {
            var playParameter = new PlayParameter(1.0, anchor, _clock.GetCurrentInstant(), 
                DecoderOperation.StepBackward, 1.0);
            // Because Queue overwrites speed with the tracked one, the speed given in this new
            // parameter does not survive. For example, after Pause set the speed to 0.0, the
            // queued step backward also ends up with speed 0.0.
            return Queue(playParameter);
        }

        public override Task<SnapshotInfo> TakeSnapshot(CancellationToken cancelToken)
        {
            // Callers get a completed task holding null, not an exception.
            return Task.FromResult<SnapshotInfo>(null);
        }

        public override Task SetOverlayVisibility(bool isOverlayVisible, bool useFilledOverlayBar)
        {
            base.SetOverlayVisibility(isOverlayVisible, useFilledOverlayBar);
            return Task.CompletedTask;
        }

        public override Task<Option<VideoStatistics>> GetVideoStats(bool outputToLog = true)
        {
            // outputToLog is ignored; the result is default(Option<VideoStatistics>) rather than
            // any statistics.
            return Task.FromResult(default(Option<VideoStatistics>));
        }

        public override Task Downgrade()
        {
            //do nothing
            return Task.CompletedTask;
        }

        public override Task Upgrade()
        {
            //do nothing
            return Task.CompletedTask;
        }

        public override Task RestoreQuality()
        {
            // do nothing
            return Task.CompletedTask;
        }

        public override Task Rotate(VideoRotation rotation)
        {
            _rotation = rotation;

            return Task.CompletedTask;
        }

        public override Task ShowSimpleMotionOverlay(bool show)
        {
            return Task.CompletedTask;
        }

        public override Task ShowAnalyticsDrawingDataOverlay(bool show)
        {
            // do nothing
            return Task.CompletedTask;
        }

        public override Task ShowLatencyMeasurementTool(bool show)
        {
            return Task.CompletedTask;
        }

        public override Task<Response> SendData(Request request)
        {
            // Every request gets the same shared default response, and nothing is sent anywhere.
            return Task.FromResult(Response.DefaultInstance);
        }

        public override Task Queue(PlayParameter param)
        {
            // Works on a copy so the caller's parameter is not changed when its speed is replaced
            // by the currently tracked speed.
            var copy = param.MakeCopy();
            copy.Speed = LastRequestedPlayParameter.Speed;
            LastRequestedPlayParameter.Update(copy);

            return Task.CompletedTask;
        }

        public override Task EnterGap()
        {
            return Task.CompletedTask;
        }

        public override Task ExitGap()
        {
            return Task.CompletedTask;
        }

        public override Task Stop()
        {
            return Task.CompletedTask;
        }

        public override Task NotifyPtzStartedOrStopped(bool started, Instant eventTime)
        {
            return Task.CompletedTask;
        }

        public override Task ConfigureDNNAnalyticsOverlays(bool? showActiveOverlays, bool? showBoundingBoxes,
            bool? showDetectionZones, bool? showCountingLines, bool? showCountingLineCounts)
        {
            return Task.CompletedTask;
        }
    }
}
