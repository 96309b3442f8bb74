using Dranetia.Phoenix.DataTypes.Enum;
using Dranetia.Phoenix.Interfaces.Devices;
using Dranetia.Phoenix.Interfaces.Streaming;

namespace Dranetia.Phoenix.DataTypes.Video
{
    /// <summary>How a cell's video is to be streamed and drawn.</summary>
    public class VideoConfiguration
    {
        public VideoConfiguration(
            PipelineType pipelineType,
            VideoQuality quality,
            ServerConnectionBandwidth bandwidth = ServerConnectionBandwidth.Infinite,
            ProtocolType protocolType = ProtocolType.Auto,
            VideoRotation rotation = VideoRotation.None,
            bool isDowngraded = false,
            string authentication = null,
            string webGuid = null,
            bool enableGpuDecoding = true,
            VideoAspectRatioMode aspectRatioMode = VideoAspectRatioMode.Native,
            bool isTranscoded = false,
            bool useFilledOverlayBackground = false,
            bool useLiveLabelForTimestamp = false,
            bool showSimpleMotionOverlay = false,
            bool showAnalyticsDrawingDataOverlay = false,
            bool showLatencyMeasurementTool = false)
        {
            PipelineType = pipelineType;
            Quality = quality;
            Bandwidth = bandwidth;
            ProtocolType = protocolType;
            Rotation = rotation;
            IsDowngraded = isDowngraded;
            Authentication = authentication;
            WebGuid = webGuid;
            EnableGpuDecoding = enableGpuDecoding;
            AspectRatioMode = aspectRatioMode;
            IsTranscoded = isTranscoded;
            UseFilledOverlayBackground = useFilledOverlayBackground;
            UseLiveLabelForTimestamp = useLiveLabelForTimestamp;
            ShowSimpleMotionOverlay = showSimpleMotionOverlay;
            ShowAnalyticsDrawingDataOverlay = showAnalyticsDrawingDataOverlay;
            ShowLatencyMeasurementTool = showLatencyMeasurementTool;
        }

        /// <summary>A configuration with no pipeline and full quality, for streams that carry none of their own.</summary>
        public static VideoConfiguration Default => new VideoConfiguration(PipelineType.None, VideoQuality.Full);

        public PipelineType PipelineType { get; }

        public VideoQuality Quality { get; }

        public ServerConnectionBandwidth Bandwidth { get; }

        public ProtocolType ProtocolType { get; }

        public VideoRotation Rotation { get; }

        /// <summary>The stream was stepped down to a lower quality than asked for.</summary>
        public bool IsDowngraded { get; }

        /// <summary>The auth token the stream's URI is opened with.</summary>
        public string Authentication { get; }

        /// <summary>Query text added to web (JPEG pull) URIs.</summary>
        public string WebGuid { get; }

        public bool EnableGpuDecoding { get; }

        public VideoAspectRatioMode AspectRatioMode { get; }

        public bool IsTranscoded { get; }

        public bool UseFilledOverlayBackground { get; }

        public bool UseLiveLabelForTimestamp { get; }

        public bool ShowSimpleMotionOverlay { get; }

        public bool ShowAnalyticsDrawingDataOverlay { get; }

        public bool ShowLatencyMeasurementTool { get; }

        public bool AllowBuffering { get; set; }

        public bool UseFixedLatency { get; set; }

        public uint RtpLiveLatencyMs { get; set; }

        /// <summary>Thermal target detection: on or off and its two thresholds, as the decoder takes them.</summary>
        public (bool Enabled, double First, double Second) ThermalEtdConfig { get; set; }

        public bool ShowAdvancedAnalyticsBoundingBoxes { get; set; }

        public bool ShowAdvancedAnalyticsDetectionZones { get; set; }

        public bool ShowAdvancedAnalyticsCountingLines { get; set; }

        public bool ShowAdvancedAnalyticsCountingLineCounts { get; set; }
    }
}
