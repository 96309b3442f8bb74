/*
 * Holds the state of one video: its id, decoder handle, stream URIs, screen regions, overlay and
 * analytics toggles, quality flags and recovery data. The constructor takes most values explicitly
 * and copies the overlay-background and live-label settings from the given VideoConfiguration.
 * ResetForNewStream returns only the per-stream fields to their starting values and keeps ids,
 * URIs, regions and display settings. Deleting sits on a volatile field, and the other properties
 * are plain auto-properties.
 */
using System;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Tucson.Transport;
using NodaTime;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public class VideoInfo : VideoDetail
    {
        /// <summary>
        /// Shared by the constructor's optional parameters and ResetForNewStream, so a new object
        /// and a reset one start the same: not self-downgraded, 100 percent buffered.
        /// </summary>
        private const bool DEFAULT_ISSELFDOWNGRADED = false;
        private const int DEFAULT_BUFFERINGPERCENT = 100;

        /// <summary>
        /// Volatile makes a write from one thread visible to reads on others without a lock; it
        /// does not make a check-then-set atomic.
        /// </summary>
        private volatile bool _deleting;

        /// <summary>
        /// The configuration must be non-null because two of its settings are read here. A null
        /// recoveryData is replaced with a new instance, and a null param makes the request time
        /// fall back to the current time.
        /// </summary>
        public VideoInfo(int videoId, uint handle, PlayParameter param, string uri, string stepDownUri, string metadataUri, Region region, 
            int layerId, bool downgraded, VideoConfiguration configuration, IReceiveStreamMessages messageReceiver, IVideoCellChangeReceiver cellChangeReceiver, 
            RecoveryData recoveryData = null, int rotation = 0, bool isOverlayVisible = true, bool isSelfDowngraded = DEFAULT_ISSELFDOWNGRADED, 
            int bufferingPercent = DEFAULT_BUFFERINGPERCENT, bool showMotionDataOverlay = false, bool showAnalyticsDrawingDataOverlay = false, 
            bool showLatencyMeasurementTool = false, bool enableAllFrameRewind = false, bool useFixedLatency = false, uint rtpLivelatencyMs = 1500)
        {
            VideoId = videoId;
            Handle = handle;
            RecoveryPlayParameter = param;
            Region = region;
            LayerId = layerId;
            Uri = uri;
            StepDownUri = stepDownUri;
            MetadataUri = metadataUri;
            Downgraded = downgraded;
            Configuration = configuration;
            RecoveryData = recoveryData ?? new RecoveryData();
            MessageReceiver = messageReceiver;
            VideoCellChangeReceiver = cellChangeReceiver;
            Rotation = rotation;
            IsOverlayVisible = isOverlayVisible;
            // Starts empty whatever the display region is.
            CropRegion = Region.Empty;
            IsSelfDowngraded = isSelfDowngraded;
            BufferingPercent = bufferingPercent;
            UseFilledBackground = configuration.UseFilledOverlayBackground;
            ShowMotionDataOverlay = showMotionDataOverlay;
            ShowAnalyticsDrawingDataOverlay = showAnalyticsDrawingDataOverlay;
            ShowLatencyMeasurementTool = showLatencyMeasurementTool;
            // With param set, its RequestTime is kept; with param null, the current UTC clock is
            // converted to an Instant.
            VideoAddRequestTime = param?.RequestTime ?? Instant.FromDateTimeUtc(DateTime.UtcNow);
            UseLiveLabelForTimestamp = configuration.UseLiveLabelForTimestamp;
            AddedToDecoder = false;
            EnableAllFrameRewind = enableAllFrameRewind;
            UseFixedLatency = useFixedLatency;
            RtpLiveLatencyMs = rtpLivelatencyMs;
        }

        /// <summary>
        /// Clears the handle to 0, self-downgrade to false, buffering to 100 and all-frame rewind
        /// to false; Uri, Region, Rotation and the overlay flags are left unchanged.
        /// </summary>
        public void ResetForNewStream()
        {
            Handle = 0;
            IsSelfDowngraded = DEFAULT_ISSELFDOWNGRADED;
            BufferingPercent = DEFAULT_BUFFERINGPERCENT;
            EnableAllFrameRewind = false;
        }

        public int VideoId { get; private set; }

        /// <summary>
        /// Settable only from inside this assembly, which ResetForNewStream and the constructor
        /// also use.
        /// </summary>
        public uint Handle { get; internal set; }

        public Region Region { get; internal set; }

        public Region CropRegion { get; internal set; }

        public string Uri { get; set; }

        public string StepDownUri { get; set; }

        public string MetadataUri { get; set; }

        public int LayerId { get; private set; }

        public bool IsPlaying { get; set; }

        public bool IsOverlayVisible { get; set; }

        public bool Downgraded { get; set; }

        public bool IsSelfDowngraded { get; set; }

        public int BufferingPercent { get; set; }

        public PlayParameter RecoveryPlayParameter { get; set; }

        public RecoveryData RecoveryData { get; private set; }

        public VideoConfiguration Configuration { get; private set; }

        public bool UseFilledBackground { get; set; }

        public int Rotation { get; set; }

        public IReceiveStreamMessages MessageReceiver { get; private set; }

        public IVideoCellChangeReceiver VideoCellChangeReceiver { get; private set; }

        public bool ShowMotionDataOverlay { get; set; }

        public bool ShowAnalyticsDrawingDataOverlay { get; set; }

        public bool ShowLatencyMeasurementTool { get; set; }

        public bool UseLiveLabelForTimestamp { get; set; }

        public Instant VideoAddRequestTime { get; set; }

        public Instant VideoAddTime { get; set; }

        /// <summary>
        /// Reads and writes go through the volatile field, so a flag set on one thread is seen
        /// promptly on another.
        /// </summary>
        public bool Deleting
        {
            get { return _deleting; }
            set { _deleting = value; }
        }

        public bool AddedToDecoder { get; set; }

        /// <summary>
        /// These five flags are not set by the constructor, so each starts false.
        /// </summary>
        public bool ShowAdvancedAnalyticsActiveOverlays { get; set; }
        public bool ShowAdvancedAnalyticsDetectionZones { get; set; }
        public bool ShowAdvancedAnalyticsBoundingBoxes { get; set; }
        public bool ShowAdvancedAnalyticsCountingLines { get; set; }
        public bool ShowAdvancedAnalyticsCountingLineCounts { get; set; }
        
        public bool EnableAllFrameRewind { get; set; }
        
        public bool UseFixedLatency { get; set; }
        
        /// <summary>
        /// Defaults to 1500 milliseconds through the constructor's optional parameter.
        /// </summary>
        public uint RtpLiveLatencyMs { get; set; }
    }
}
