/*
 * Presents one video cell, identified by Id, as a single controller over a video handler, an
 * overlay handler, a source router and a memory manager. Most public calls are passed straight to
 * the video handler, and the gap calls go to the playback controller. The cell's element comes
 * from a creation monitor: an element that already exists is registered with the router at once,
 * otherwise registration waits for the monitor's Created event. Switching monitors first undoes
 * the previous element's router registration and size-change subscription. DisposeAsync runs its
 * teardown once, detaches every handler and awaits both handler shutdown tasks.
 */
using Functional.Option;
using GalaSoft.MvvmLight;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DataTypes.Overlays;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using Dranetia.Phoenix.UI.Tucson.SourceManagers;
using Dranetia.Phoenix.UI.Tucson.Transport;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using NodaTime;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public class TucsonController : NotifyPropertyChangedBase, ITucsonController
    {
        /// <summary>
        /// Not readonly because SwitchElement replaces it, and DisposeAsync sets it to null.
        /// </summary>
        private ICreationMonitor<IElement> _elementCreationMonitor;
        private readonly IVideoHandler _videoHandler;
        private readonly IHandler _overlayHandler;
        private readonly IRegistrar _sourceRouter;
        private readonly IMemoryManager _memoryManager;
        /// <summary>
        /// Element currently registered with the source router, or null when none is hooked up;
        /// ClearElementRegistration uses it to undo the registration.
        /// </summary>
        private IElement _hookedUpElement;
        /// <summary>
        /// Video of the hooked-up element whose SizeChanged is subscribed; kept so the handler can
        /// be removed from the same instance later.
        /// </summary>
        private IVideoable _hookedUpVideo;
        /// <summary>
        /// Key returned by the memory manager on registration; it is the only value passed back to
        /// Unregister during disposal.
        /// </summary>
        private readonly string _memoryManagerRegistrationKey;
        private bool _isSyncPlayback;

        public IPlaybackController PlaybackController { get; }

        public bool IsPartOfSyncPlaybackGroup
        {
            get { return _isSyncPlayback; }
            set { Set(ref _isSyncPlayback, value); }
        }

        public int Id { get; }

        public Task VideoAdded => _videoHandler.VideoAdded;

        public event EventHandler Disposing;

        public event SizeChangedEventHandler SizeChanged;

        public event EventHandler Added;

        /// <summary>
        /// Id and the source router are assigned before HandleElementRegistration because an
        /// element that already exists is registered immediately with both.
        /// </summary>
        public TucsonController(ICreationMonitor<IElement> elementCreationMonitor, IVideoHandler videoHandler, IHandler overlayHandler, IRegistrar sourceRouter, IPlaybackController playbackController, int id, IMemoryManager memoryManager, IEnumerable<Rect> decoderScreenRegions)
        {
            _videoHandler = videoHandler;
            _overlayHandler = overlayHandler;
            _sourceRouter = sourceRouter;
            PlaybackController = playbackController;
            Id = id;
            _memoryManager = memoryManager;
            HandleElementRegistration(elementCreationMonitor);
            // A null region list becomes an empty sequence, so callers can enumerate it without a
            // null check.
            DecoderScreenRegions = decoderScreenRegions ?? Enumerable.Empty<Rect>();

            _videoHandler.Added += VideoHandlerVideoAdded;
            _videoHandler.MonitorListChanged += VideoHandlerMonitorListChanged;
            _memoryManagerRegistrationKey = _memoryManager.Register(this);
        }

        public IEnumerable<Rect> DecoderScreenRegions { get; }

        /// <summary>
        /// Checking IsCreated and subscribing to Created both happen inside the monitor's SyncRoot
        /// lock, so they run as one step for any code that takes the same lock.
        /// </summary>
        private void HandleElementRegistration(ICreationMonitor<IElement> elementCreationMonitor)
        {
            ClearElementRegistration();
            _elementCreationMonitor = elementCreationMonitor;
            lock (_elementCreationMonitor.SyncRoot)
            {
                // A monitor that reports IsCreated with a null CreatedItem falls through to
                // subscribing and waits for a Created event.
                if (_elementCreationMonitor.IsCreated && _elementCreationMonitor.CreatedItem != null)
                {
                    RegisterAndSetup(_elementCreationMonitor.CreatedItem);
                }
                else
                {
                    _elementCreationMonitor.Created += ElementCreationMonitor_Created;
                }
            }
        }

        private void ClearElementRegistration()
        {
            if (_elementCreationMonitor != null)
            {
                // Removing a handler that was never attached has no effect, so this is harmless
                // when the element was registered directly.
                _elementCreationMonitor.Created -= ElementCreationMonitor_Created;
            }

            if (_hookedUpElement != null)
            {
                _sourceRouter.UnRegister(_hookedUpElement);
                _hookedUpElement = null;
            }

            if (_hookedUpVideo != null)
            {
                _hookedUpVideo.SizeChanged -= Video_SizeChanged;
                _hookedUpVideo = null;
            }
        }

        /// <summary>
        /// ClearElementRegistration also detaches this handler from the monitor, so only the first
        /// Created event after subscribing is handled.
        /// </summary>
        private void ElementCreationMonitor_Created(object sender, CreatedEventArgs<IElement> e)
        {
            ClearElementRegistration();
            RegisterAndSetup(e.CreatedItem);
        }

        private void RegisterAndSetup(IElement element)
        {
            // A null element leaves nothing hooked up, so ClearElementRegistration has nothing to
            // undo later.
            if (element == null)
            {
                return;
            }

            _hookedUpElement = element;
            _hookedUpVideo = _hookedUpElement.Video;

            _hookedUpVideo.SizeChanged += Video_SizeChanged;

            // Registers the element under this controller's Id; the task is passed to RunAsync
            // instead of being awaited, so this method stays synchronous.
            _sourceRouter.RegisterAsync(_hookedUpElement, Id).RunAsync();
        }
        
        private void Video_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Re-raised with the video as sender rather than this controller.
            SizeChanged?.Invoke(sender, e);
        }

        public VideoDetail GetVideoDetail()
        {
            return _videoHandler.GetVideoDetail();
        }

        public Task<SnapshotInfo> TakeStreamSnapshot(CancellationToken cancelToken)
        {
            return _videoHandler.TakeSnapshot(cancelToken);
        }

        public void JoinSyncPlaybackGroup()
        {
            IsPartOfSyncPlaybackGroup = true;
        }

        public void LeaveSyncPlaybackGroup()
        {
            IsPartOfSyncPlaybackGroup = false;
        }

        public void SwitchElement(ICreationMonitor<IElement> elementCreationMonitor)
        {
            HandleElementRegistration(elementCreationMonitor);
        }

        public Task SetOverlayVisibility(bool isOverlayVisible, bool useFilledBackground = true)
        {
            return _videoHandler.SetOverlayVisibility(isOverlayVisible, useFilledBackground);
        }

        public Task DrawOverlay(OverlayDrawing overlay)
        {
            return _videoHandler.DrawOverlay(overlay);
        }

        public Task UpdateOverlay(OverlayDrawing overlay)
        {
            return _videoHandler.UpdateOverlay(overlay);
        }

        public Task RemoveOverlay(string overlayId)
        {
            return _videoHandler.RemoveOverlay(overlayId);
        }

        public Task RemoveAllOverlays()
        {
            return _videoHandler.RemoveAllOverlays();
        }

        public Task ShowHideSpinner(bool show)
        {
            return _videoHandler.ShowHideSpinner(show);
        }

        /// <summary>
        /// These getters read the handler live, so the property-change notifications below only
        /// prompt bindings to re-read them.
        /// </summary>
        public bool IsDisplayedLocally => _videoHandler.IsDisplayedLocally;
        public bool IsDisplayedOnEnhancedDecoder => _videoHandler.IsDisplayedOnEnhancedDecoder;
        public bool IsSelfDowngraded => _videoHandler.IsSelfDowngraded;
        public int BufferingPercent => _videoHandler.BufferingPercent;

        public Task UpdateVideoInformation(CancellationToken cancellationToken)
        {
            // The null-conditional returns a completed task when there is no handler, so callers
            // can always await the result.
            return _videoHandler?.UpdateVideoInformation(cancellationToken) ?? Task.CompletedTask;
        }

        public Task<Option<VideoStatistics>> GetVideoStats(bool outputToLog = true)
        {
            return _videoHandler.GetVideoStats(outputToLog);
        }

        public Task DowngradeVideoQuality()
        {
            return _videoHandler.Downgrade();
        }

        public Task UpgradeVideoQuality()
        {
            return _videoHandler.Upgrade();
        }

        public Task RestoreVideoQuality()
        {
            return _videoHandler.RestoreQuality();
        }

        public Task Rotate(VideoRotation rotation)
        {
            return _videoHandler.Rotate(rotation);
        }

        public Task ShowSimpleMotionOverlay(bool show)
        {
            return _videoHandler.ShowSimpleMotionOverlay(show);
        }

        public Task ShowAnalyticsDrawingDataOverlay(bool show)
        {
            return _videoHandler.ShowAnalyticsDrawingDataOverlay(show);
        }

        public Task ShowLatencyMeasurementTool(bool show)
        {
            return _videoHandler.ShowLatencyMeasurementTool(show);
        }

        public Task<Response> SendData(Request request)
        {
            return _videoHandler.SendData(request);
        }
        
        public Task Reset()
        {
            return _videoHandler.Reset();
        }

        public Task EnterGap()
        {
            return PlaybackController.EnterGap();
        }

        public Task ExitGap()
        {
            return PlaybackController.ExitGap();
        }

        public Task EnableDisableLiveTimestamp(bool enable)
        {
            return _videoHandler.EnableDisableLiveTimestamp(enable);
        }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Raises Added before the notifications, so Added subscribers run before bindings refresh.
        /// </summary>
        private void VideoHandlerVideoAdded(object sender, EventArgs e)
        {
            OnAdded();
            NotifyAggregatedPropertiesChanged();
        }

        protected virtual void OnAdded()
        {
            Added?.Invoke(this, EventArgs.Empty);
        }

        private void VideoHandlerMonitorListChanged(object sender, EventArgs e)
        {
            // A change in the monitor list can change where the video is shown, so local display
            // is refreshed along with the aggregated values.
            NotifyPropertyChanged(nameof(IsDisplayedLocally));
            NotifyAggregatedPropertiesChanged();
        }

        private void NotifyAggregatedPropertiesChanged()
        {
            NotifyPropertyChanged(nameof(IsSelfDowngraded));
            NotifyPropertyChanged(nameof(BufferingPercent));
        }

        /// <summary>
        /// The flag is set before Disposing is raised, so subscribers that call back see IsDisposed
        /// as true, and a second call returns immediately. Both handler shutdown tasks are started
        /// before the local cleanup and awaited together at the end, so a failure in either
        /// surfaces from WhenAll.
        /// </summary>
        public async Task DisposeAsync()
        {
            if (IsDisposed)
            {
                return;
            }

            IsDisposed = true;
            Disposing?.Invoke(this, EventArgs.Empty);

            var disposeOverlayTask = _videoHandler.DisposeAsync();

            _videoHandler.Added -= VideoHandlerVideoAdded;
            _videoHandler.MonitorListChanged -= VideoHandlerMonitorListChanged;

            var stopOverlayTask = _overlayHandler.Delete();

            ClearElementRegistration();
            // With the monitor cleared, a later ClearElementRegistration has no old monitor to
            // detach from.
            _elementCreationMonitor = null;
            _memoryManager.Unregister(_memoryManagerRegistrationKey);

            await Task.WhenAll(disposeOverlayTask, stopOverlayTask);
        }

        /// <summary>
        /// Deletes the handler's video but leaves subscriptions, element registration and the
        /// memory-manager entry in place; only DisposeAsync removes those.
        /// </summary>
        public Task Stop()
        {
            return _videoHandler.Delete();
        }

        public Task NotifyPtzStartedOrStopped(bool started, Instant eventTime)
        {
            return _videoHandler.NotifyPtzStartedOrStopped(started, eventTime);
        }

        public Task ConfigureDNNAnalyticsOverlays(bool? showActiveOverlays, bool? showBoundingBoxes, bool? showDetectionZones, bool? showCountingLines, bool? showCountingLineCounts)
        {
            return _videoHandler.ConfigureDNNAnalyticsOverlays(showActiveOverlays, showBoundingBoxes, showDetectionZones, showCountingLines, showCountingLineCounts);
        }
    }
}
