using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using NodaTime;
using Functional.Option;
using Dranetia.Phoenix.DataTypes.Overlays;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// An abstraction of the the display window which provides observable
    /// properties to the view layer of Tucson2.  The view layer can also
    /// access the display control abstraction through the WpfCreatedMonitor
    /// assigned a a property of this type
    /// </summary>
    public interface ITucsonController : INotifyPropertyChanged
    {
        /// <summary>
        /// A snapshot of details about the current video.
        /// </summary>
        VideoDetail GetVideoDetail();
        IPlaybackController PlaybackController { get; }
        void JoinSyncPlaybackGroup();
        void LeaveSyncPlaybackGroup();
        bool IsPartOfSyncPlaybackGroup { get; }
        int Id { get; }
        /// <summary>
        /// Completes once video has been added to this controller.
        /// </summary>
        Task VideoAdded { get; }

        event EventHandler Disposing;
        event EventHandler Added;
        event SizeChangedEventHandler SizeChanged;

        /// <summary>
        /// The snapshot can be cancelled through the token.
        /// </summary>
        Task<SnapshotInfo> TakeStreamSnapshot(CancellationToken cancelTok);

        /// <summary>
        /// Moves this controller onto the element that the monitor creates.
        /// </summary>
        void SwitchElement(ICreationMonitor<IElement> elementCreationMonitor);

        /// <summary>
        /// By default the hidden area is drawn with a filled background.
        /// </summary>
        Task SetOverlayVisibility(bool isOverlayVisible, bool useFilledBackground = true);

        /// <summary>
        /// Draws some graphic over the video player.
        /// </summary>
        /// <param name="overlay"></param>
        /// <returns></returns>
        Task DrawOverlay(OverlayDrawing overlay);

        /// <summary>
        /// Replaces an overlay drawn earlier that has the same id.
        /// </summary>
        Task UpdateOverlay(OverlayDrawing overlay);

        /// <summary>
        /// Erases graphics which were drawn with <seealso cref="DrawOverlay"/>.
        /// </summary>
        /// <returns></returns>
        Task RemoveOverlay(string overlayId);

        /// <summary>
        /// Erases all overlays from this DisplayWindow's graphics layer.
        /// </summary>
        Task RemoveAllOverlays();

        /// <summary>
        /// Shows the loading spinner when true and hides it when false.
        /// </summary>
        Task ShowHideSpinner(bool show);

        bool IsDisplayedLocally { get; }

        /// <summary>
        /// True when the controller lowered its own video quality; RestoreVideoQuality undoes a
        /// downgrade.
        /// </summary>
        bool IsSelfDowngraded { get; }

        /// <summary>
        /// Buffering progress as a percentage.
        /// </summary>
        int BufferingPercent { get; }

        /// <summary>
        /// Gathers video information for future status calls
        /// </summary>
        Task UpdateVideoInformation(CancellationToken cancellationTokenSource);

        /// <summary>
        /// Retrieves video stats
        /// </summary>
        /// <param name="outputToLog">Whether to log the video information</param>
        /// <returns>VideoStatistics object containing video stats</returns>
        Task<Option<VideoStatistics>> GetVideoStats(bool outputToLog = true);

        /// <summary>
        /// Downgrade, upgrade and restore each change the quality of the stream being played.
        /// </summary>
        Task DowngradeVideoQuality();

        Task UpgradeVideoQuality();

        Task RestoreVideoQuality();

        /// <summary>
        /// Rotates the video and its overlays together.
        /// </summary>
        Task Rotate(VideoRotation rotation);

        Task ShowSimpleMotionOverlay(bool show);

        Task ShowAnalyticsDrawingDataOverlay(bool show);

        Task ShowLatencyMeasurementTool(bool show);

        /// <summary>
        /// Sends a request to the stream and awaits the matching response.
        /// </summary>
        Task<Response> SendData(Request request);

        Task Reset();

        Task EnterGap();

        Task ExitGap();

        Task Stop();

        /// <summary>
        /// Tells the controller that PTZ movement started or stopped at the given instant.
        /// </summary>
        Task NotifyPtzStartedOrStopped(bool isStart, Instant eventTime);
        Task EnableDisableLiveTimestamp(bool enable);

        /// <summary>
        /// Screen regions that decoders cover for this controller.
        /// </summary>
        IEnumerable<Rect> DecoderScreenRegions { get; }

        bool IsDisposed { get; }
        bool IsDisplayedOnEnhancedDecoder { get; }

        /// <summary>
        /// Asynchronous teardown; IsDisposed reports when it is done.
        /// </summary>
        Task DisposeAsync();

        /// <summary>
        /// A null argument leaves that overlay setting unchanged.
        /// </summary>
        Task ConfigureDNNAnalyticsOverlays(bool? showActiveOverlays, bool? showBoundingBoxes, bool? showDetectionZones, bool? showCountingLines, bool? showCountingLineCounts);
    }
}
