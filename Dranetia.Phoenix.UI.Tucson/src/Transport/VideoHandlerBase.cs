/*
 * Abstract base for video handlers. It inherits the no-op transport operations from NullHandler
 * and leaves playback operations abstract. It holds the imageable through a weak reference, so the
 * handler does not keep the imageable alive. Overlay draw, update and remove requests go to the
 * imageable while it exists; otherwise they are logged as errors. The overlay visibility flag is
 * stored so it can be reapplied when a new imageable is set.
 */
using System;
using System.Threading.Tasks;
using Functional.Option;
using NodaTime;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Overlays;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;

namespace Dranetia.Phoenix.UI.Tucson.Transport
{
    public abstract class VideoHandlerBase : NullHandler, IVideoHandler
    {
        public VideoHandlerBase(PlayParameter initialPlayParameter)
        {
            LastRequestedPlayParameter = initialPlayParameter;
        }

        /// <summary>
        /// Null when no imageable was set. Otherwise it may point to an object that has already
        /// been collected.
        /// </summary>
        private WeakReference<IImageable> _imageable;

        protected bool IsOverlayVisible { get; set; }


        protected IImageable Imageable
        {
            get => GetImageable();
            // Setting null drops the reference entirely instead of wrapping null.
            private set
            {
                if(value != null)
                {
                    _imageable = new WeakReference<IImageable>(value);
                }
                else
                {
                    _imageable = null;
                }

            }
        }

        /// <summary>
        /// Get-only, so it keeps the value passed to the constructor for the handler's whole
        /// lifetime.
        /// </summary>
        public PlayParameter LastRequestedPlayParameter { get; }

        public virtual Task VideoAdded => Task.FromResult(false);

        public abstract event EventHandler Added;

        public event EventHandler MonitorListChanged;

        public virtual Task SetLowLatencyMode(bool isLowLatency)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// A new imageable gets the stored visibility reapplied through the virtual
        /// SetOverlayVisibility, so an override can push it to the imageable. Setting null only
        /// clears the reference.
        /// </summary>
        public virtual async Task SetImageable(IImageable imageable)
        {
            if (imageable != null)
            {
                Imageable = imageable;
                await SetOverlayVisibility(IsOverlayVisible, true);
            }
            else
            {
                Imageable = null;
            }
        }

        /// <summary>
        /// The base version only records the flag and ignores useFilledOverlayBar.
        /// </summary>
        public virtual Task SetOverlayVisibility(bool isOverlayVisible, bool useFilledOverlayBar = true)
        {
            IsOverlayVisible = isOverlayVisible;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns null both when no reference is held and when its target has been collected.
        /// </summary>
        private IImageable GetImageable()
        {
            IImageable imageable = null;
            if (_imageable?.TryGetTarget(out imageable) ?? false)
            {
                return imageable;
            }

            return null;
        }

        public abstract Task Downgrade();

        public virtual Task DrawOverlay(OverlayDrawing overlay)
        {
            Log.Debug($"Received DrawOverlay request for overlay '{overlay.ID}'");
            // The imageable is read once into a local variable, which keeps it alive between the
            // null check and the call.
            var imageable = GetImageable();
            if (imageable != null && overlay != null)
            {
                imageable.DrawOverlay(overlay);
            }
            else
            {
                Log.Error($"Imageable not available, unable to process DrawOverlay request for '{overlay.ID}'");
            }

            return Task.CompletedTask;
        }

        public virtual Task UpdateOverlay(OverlayDrawing overlay)
        {
            Log.Debug($"Received {nameof(UpdateOverlay)} request for overlay ({overlay})");
            var imageable = GetImageable();
            if (imageable != null && overlay != null)
            {
                imageable.UpdateOverlay(overlay);
            }
            else
            {
                Log.Error($"Imageable not available, unable to process {nameof(UpdateOverlay)} request for '{overlay.ID}'");
            }

            return Task.CompletedTask;
        }

        public virtual Task RemoveOverlay(string overlayId)
        {
            Log.Debug($"Received request to remove overlay '{overlayId}'");
            var imageable = GetImageable();
            if (imageable != null && overlayId != null)
            {
                imageable.RemoveOverlay(overlayId);
            }
            else
            {
                Log.Error($"Imageable not available, unable to process request to remove overlay '{overlayId}'");
            }

            return Task.CompletedTask;
        }

        public virtual Task RemoveAllOverlays()
        {
            Log.Debug($"Received request to remove all overlays");
            var imageable = GetImageable();
            if (imageable != null)
            {
                imageable.RemoveAllOverlays();
            }
            else
            {
                Log.Error($"Imageable not available, unable to process request to remove all overlays");
            }

            return Task.CompletedTask;
        }

        public virtual bool IsDisplayedLocally => true;
        public virtual bool IsDisplayedOnEnhancedDecoder => false;

        public virtual bool IsSelfDowngraded => false;

        public virtual int BufferingPercent => 0;

        public abstract Task<Option<VideoStatistics>> GetVideoStats(bool outputToLog = true);

        public abstract VideoDetail GetVideoDetail();

        public abstract Task Pause(Instant time);

        public abstract Task Play(PlayParameter param, bool waitForVideoOut = false);

        public abstract Task Reset();

        public abstract Task Rotate(VideoRotation rotation);

        public abstract Task ShowSimpleMotionOverlay(bool show);

        public abstract Task ShowAnalyticsDrawingDataOverlay(bool show);

        public abstract Task ShowLatencyMeasurementTool(bool show);

        public abstract Task<Response> SendData(Request request);

        public abstract Task EnableDisableLiveTimestamp(bool enable);

        public abstract Task ShowHideSpinner(bool show);

        public abstract Task StepBackward(Instant anchor);

        public abstract Task StepForward(Instant anchor);

        public abstract Task StepFrameForward();

        public abstract Task<SnapshotInfo> TakeSnapshot(System.Threading.CancellationToken cancelToken);

        public abstract Task UpdateVideoInformation(System.Threading.CancellationToken cancellationToken);

        public abstract Task Upgrade();

        public abstract Task RestoreQuality();

        public abstract Task Queue(PlayParameter param);

        public abstract Task EnterGap();

        public abstract Task ExitGap();

        public abstract Task Stop();

        public abstract Task NotifyPtzStartedOrStopped(bool started, Instant eventTime);
        public abstract Task ConfigureDNNAnalyticsOverlays(bool? showActiveOverlays, bool? showBoundingBoxes, bool? showDetectionZones, bool? showCountingLines, bool? showCountingLineCounts);

        /// <summary>
        /// Delete is NullHandler's virtual method, so subclasses that override it get their cleanup
        /// run here before the imageable reference is dropped.
        /// </summary>
        public virtual async Task DisposeAsync()
        {
            await Delete();
            Imageable = null;
        }

        /// <summary>
        /// Lets subclasses raise MonitorListChanged; nothing happens when there are no subscribers.
        /// </summary>
        protected void OnMonitorListChanged()
        {
            MonitorListChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
