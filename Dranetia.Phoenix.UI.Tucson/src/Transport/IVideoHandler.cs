using Functional.Option;
using NodaTime;
using Dranetia.Phoenix.DataTypes.Overlays;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Tucson.Transport
{
    /// <summary>
    /// The per video controller: playback, overlays, gap handling and local or jpeg display
    /// quality.
    /// </summary>
    public interface IVideoHandler : IHandler
    {
        /// <summary>
        /// Added is raised when the video is added, matching completion of the VideoAdded task.
        /// </summary>
        event EventHandler Added;
        event EventHandler MonitorListChanged;

        /// <summary>
        /// This holds the last parameter requested, not confirmed playback.
        /// </summary>
        PlayParameter LastRequestedPlayParameter { get; }

        /// <summary>
        /// Adds imageable to video
        /// </summary>
        /// <param name="imageable">Video that will be added</param>
        /// <returns>Task to complete</returns>
        Task SetImageable(IImageable imageable);

        /// <summary>
        /// Gets current video status
        /// </summary>
        /// <returns>Task to complete</returns>
        Task VideoAdded { get; }

        /// <summary>
        /// Plays stream
        /// </summary>
        /// <param name="param">Streaming Parameters</param>
        /// <param name="waitForVideoOut"><see cref="StreamerConfig.RequestWaitForVideoOut"/>. Default should be false.</param>
        /// <returns>Task to complete</returns>
        Task Play(PlayParameter param, bool waitForVideoOut = false);

        /// <summary>
        /// Turns low latency mode on or off
        /// </summary>
        /// <param name="isLowLatency">True if low latency on, false if off</param>
        /// <returns>Task to complete</returns>
        Task SetLowLatencyMode(bool isLowLatency);

        /// <summary>
        /// Pauses video at a time
        /// </summary>
        /// <param name="time">Time pause</param>
        /// <returns>Task to complete</returns>
        Task Pause(Instant time);

        /// <summary>
        /// Steps radically forward in a video
        /// </summary>
        /// <param name="anchor">Step anchor</param>
        /// <returns>Task to complete</returns>
        Task StepForward(Instant anchor);

        /// <summary>
        /// Steps forward by frame
        /// </summary>
        /// <returns>Task to complete</returns>
        Task StepFrameForward();

        /// <summary>
        /// Steps radically backward in a video
        /// </summary>
        /// <param name="anchor">Step anchor</param>
        /// <returns>Task to complete</returns>
        Task StepBackward(Instant anchor);

        /// <summary>
        /// Gets GetVideoDetail
        /// </summary>
        /// <returns>Task Result with video details</returns>
        VideoDetail GetVideoDetail();

        /// <summary>
        /// Queues the video that will be played. The stream is not monitored and
        /// will only get video if the stream is already monitored in another local
        /// or remote(other workstation) monitor.
        /// </summary>
        /// <param name="param">Playback parameters.</param>
        /// <returns>The task to complete.</returns>
        Task Queue(PlayParameter param);

        /// <summary>
        /// Updates current playing video with information about that video
        /// </summary>
        /// <param name="cancellationToken">Token to possibly cancel</param>
        /// <returns>Task to complete</returns>
        Task UpdateVideoInformation(CancellationToken cancellationToken);

        /// <summary>
        /// Get current stats.
        /// </summary>
        /// <param name="outputToLog">If true, output the stats to the log.</param>
        /// <returns>Stats.</returns>
        Task<Option<VideoStatistics>> GetVideoStats(bool outputToLog = true);

        /// <summary>
        /// Sets the visibility of the overlay. This will turn on Adornment mode if it is not already on.
        /// </summary>
        /// <param name="isOverlayVisible">True to show, false to hide.</param>
        /// <param name="useFilledBackground">True to use solid (opaque) background, false to use translucent background.
        ///  This has no effect if the overlay isn't visible.</param>
        Task SetOverlayVisibility(bool isOverlayVisible, bool useFilledBackground = true);

        /// <summary>
        /// Draws an overlay on the video.
        /// </summary>
        /// <param name="overlay">The overlay drawing.</param>
        /// <returns>Result with completion status</returns>
        Task DrawOverlay(OverlayDrawing overlay);

        /// <summary>
        /// Replaces an overlay already drawn, matched by the id of the overlay drawing.
        /// </summary>
        Task UpdateOverlay(OverlayDrawing overlay);

        /// <summary>
        /// Removes the single overlay with that id.
        /// </summary>
        Task RemoveOverlay(string overlayId);

        /// <summary>
        /// Removes all overlays
        /// </summary>
        /// <returns>Completion of request</returns>
        Task RemoveAllOverlays();

        /// <summary>
        /// Shows or hides the spinner
        /// </summary>
        /// <param name="show">True to show, false to hide</param>
        Task ShowHideSpinner(bool show);

        /// <summary>
        /// Indicates whether video is currently displayed locally
        /// MonitorStatus could be Monitored, Requested, JpegMonitored, but not JpegLocal
        /// ErrorMessage is null and hasPlayed == true
        /// </summary>
        bool IsDisplayedLocally { get; }

        /// <summary>
        /// Indicates whether video is currently displayed on enhanced decoder.
        /// </summary>
        bool IsDisplayedOnEnhancedDecoder { get; }

        /// <summary>
        /// If true then at one point in the history of this VideoHandler it was
        /// displayed locally, but something happened to cause a degradation.
        /// Once this flag is set to true, it can't be set to false.
        /// </summary>
        bool IsSelfDowngraded { get; }

        /// <summary>
        /// Buffering percent from 0 to 100
        /// </summary>
        int BufferingPercent { get; }

        /// <summary>
        /// Disposes video handler
        /// </summary>
        /// <returns>Task to complete</returns>
        Task DisposeAsync();

        /// <summary>
        /// Captures a snapshot from the video
        /// </summary>
        /// <param name="cancelToken">Cancellation Token to cancel asynchronous operation</param>
        /// <returns>Contents of the snapshot as an <see cref="Dranetia.Phoenix.UI.Tucson.Core.SnapshotInfo"/></returns>
        Task<SnapshotInfo> TakeSnapshot(CancellationToken cancelToken);

        /// <summary>
        /// Tries to upgrade the video from jpeg though this should never be
        /// outside of VideoHandler. This only happens during an HttpError from
        /// mediaserver, and it should never be called outside of the one place
        /// that HttpError is expected
        /// </summary>
        /// <returns>Task to complete</returns>
        Task Upgrade();

        /// <summary>
        /// Tries to downgrade the video from local to jpeg while the video is already playing
        /// </summary>
        /// <returns>Task to complete</returns>
        Task Downgrade();

        /// <summary>
        /// Requests full quality mode used with hardware decoders 
        /// in low bandwidth modes (LBW-8, LBW-6, LBW-4)
        /// </summary>
        Task RestoreQuality();

        /// <summary>
        /// Rotates video along its center by 90 degrees
        /// This is intended to be used with panoramic cameras
        /// </summary>
        /// <param name="rotation">New rotation mode</param>
        /// <returns>Task to complete</returns>
        Task Rotate(VideoRotation rotation);

        /// <summary>
        /// Shows or hides a small overlay on the video that indicates whether simple motion is detected
        /// </summary>
        /// <param name="show">true to show the overlay, false to hide it.</param>
        /// <returns>Task to complete</returns>
        Task ShowSimpleMotionOverlay(bool show);

        /// <summary>
        /// Shows or hides analytics drawing data in the overlay
        /// </summary>
        /// <param name="show">true to show in the overlay, false to hide it</param>
        /// <returns>Task to complete</returns>
        Task ShowAnalyticsDrawingDataOverlay(bool show);

        /// <summary>
        /// Shows or hides Latency measurement tool in the overlay
        /// </summary>
        /// <param name="show">true to show in the overlay, false to hide it</param>
        /// <returns>Task to complete</returns>
        Task ShowLatencyMeasurementTool(bool show);

        /// <summary>
        /// Sends data to the sandbox.
        /// </summary>
        /// <param name="request">Data being sent to sandbox.</param>
        Task<Response> SendData(Request request);

        /// <summary>
        /// Resets this video, unshowing the spinner and clearing any error message.
        /// </summary>
        /// <returns>Task with result with completion information.</returns>
        Task Reset();

        /// <summary>
        /// Enters gap. Reasons include drag-and-dropping a video; swapping the a cell from one row/column
        /// to another; removing one or more rows/columns. Will remain in gap until PtzStartOrStopCommand or
        /// EventExit occurs or until a timeout has occurred.
        /// </summary>
        Task EnterGap();

        /// <summary>
        /// Exits gap that was previously entered by a call to EnterGap.
        /// </summary>
        Task ExitGap();

        /// <summary>
        /// Stops the video.
        /// </summary>
        /// <returns>Completion.</returns>
        Task Stop();

        /// <summary>
        /// Notifies the video handler about ptz started or stopped.
        /// </summary>
        /// <param name="started">True if ptz started. False if ptz stopped.</param>
        /// <param name="eventTime">When the event occured.</param>
        Task NotifyPtzStartedOrStopped(bool started, Instant eventTime);

        /// <summary>
        /// Enable/Disable displaying the video local timestamp
        /// </summary>
        /// <param name="enable">If true, will add timestamp to video. If false, will remove timestamp.</param>
        /// <returns>Completion.</returns>
        Task EnableDisableLiveTimestamp(bool enable);

        /// <summary>
        /// Choose which optional overlays to include in analytics.
        /// </summary>
        /// <param name="showActiveOverlays">For active scenarios, show Query Rectangle, Detection Zones, and (for counting scenarios) Counting Lines.</param>
        /// <param name="showBoundingBoxes">Show Bounding Boxes for active and historical results.</param>
        /// <param name="showDetectionZones">Show Detection Zones for active scenarios.</param>
        /// <param name="showCountingLines">Show Counting Lines for active scenarios.</param>
        /// <param name="showCountingLineCounts">Show current lifetime and historical counts for line counter scenarios. If null, hide this info.</param>
        Task ConfigureDNNAnalyticsOverlays(bool? showActiveOverlays, bool? showBoundingBoxes, bool? showDetectionZones, bool? showCountingLines, bool? showCountingLineCounts);
    }
}
