namespace elnoVex.StreamSettings
{
    using System;
    using System.Windows;

    using utils;

    /// <summary>
    /// What a video add needs, by kind of source; <see cref="TombstoneInterface.videoAdd"/> picks the kind from the
    /// settings' type. Members a kind does not take keep their defaults.
    /// </summary>
    public abstract class StreamSettings
    {
        protected StreamSettings(string url, uint layerHandle, Int32Rect position, global::Common.PlayState playState, int rotation,
            PipelineTemplate pipelineType, bool enableGpuDecode, bool stretchVideoToFitCell, bool enableLiveTimestamp)
        {
            this.Url = url;
            this.LayerHandle = layerHandle;
            this.Position = position;
            this.PlayState = playState;
            this.Rotation = rotation;
            this.PipelineType = pipelineType;
            this.EnableGpuDecode = enableGpuDecode;
            this.StretchVideoToFitCell = stretchVideoToFitCell;
            this.EnableLiveTimestamp = enableLiveTimestamp;
        }

        public string Url { get; }
        public uint LayerHandle { get; }
        public Int32Rect Position { get; }
        public global::Common.PlayState PlayState { get; }
        public int Rotation { get; }
        public PipelineTemplate PipelineType { get; }
        public bool EnableGpuDecode { get; }
        public bool StretchVideoToFitCell { get; }
        public bool EnableLiveTimestamp { get; }
        public bool AllowBuffering { get; protected set; }
        public bool EnableAllFrameRewind { get; protected set; }
    }

    /// <summary>A live or recorded RTSP stream, with its step-down (secondary) and metadata streams.</summary>
    public class RtspStreamSettings : StreamSettings
    {
        public RtspStreamSettings(string url, string secondaryUrl, string metadataUrl, StartUpMode startUpMode, uint layerHandle,
            Int32Rect position, global::Common.PlayState playState, int rotation, PipelineTemplate pipelineType, bool forceTcp,
            bool enableGpuDecode, bool stretchVideoToFitCell, bool allowBuffering, bool enableLiveTimestamp, bool enableAllFrameRewind,
            bool isStreamTranscoded, bool useFixedLatency, uint rtpLiveLatencyMs, (bool, double, double) thermalEtdConfig)
            : base(url, layerHandle, position, playState, rotation, pipelineType, enableGpuDecode, stretchVideoToFitCell, enableLiveTimestamp)
        {
            this.SecondaryUrl = secondaryUrl;
            this.MetadataUrl = metadataUrl;
            this.StartUpMode = startUpMode;
            this.ForceTcp = forceTcp;
            this.AllowBuffering = allowBuffering;
            this.EnableAllFrameRewind = enableAllFrameRewind;
            this.IsStreamTranscoded = isStreamTranscoded;
            this.UseFixedLatency = useFixedLatency;
            this.RtpLiveLatencyMs = rtpLiveLatencyMs;
            this.ThermalEtdConfig = thermalEtdConfig;
        }

        public string SecondaryUrl { get; }
        public string MetadataUrl { get; }
        public StartUpMode StartUpMode { get; }
        public bool ForceTcp { get; }
        public bool IsStreamTranscoded { get; }
        public bool UseFixedLatency { get; }
        public uint RtpLiveLatencyMs { get; }
        public (bool, double, double) ThermalEtdConfig { get; }
    }

    /// <summary>A recorded file, as the export player plays it.</summary>
    public class FileStreamSettings : StreamSettings
    {
        public FileStreamSettings(string url, uint layerHandle, Int32Rect position, global::Common.PlayState playState,
            PipelineTemplate pipelineType, bool enableGpuDecode, bool stretchVideoToFitCell, bool enableLiveTimestamp, bool enableAllFrameRewind)
            : base(url, layerHandle, position, playState, 0, pipelineType, enableGpuDecode, stretchVideoToFitCell, enableLiveTimestamp)
        {
            this.EnableAllFrameRewind = enableAllFrameRewind;
        }
    }

    /// <summary>Single JPEG frames pulled from an HTTP URL at a rate (zero: as fast as the unit can).</summary>
    public class JpegPullStreamSettings : StreamSettings
    {
        public JpegPullStreamSettings(string url, uint layerHandle, Int32Rect position, global::Common.PlayState playState, int rotation,
            PipelineTemplate pipelineType, string authentication, TimeSpan pullRate, bool enableGpuDecode, bool stretchVideoToFitCell,
            bool enableLiveTimestamp)
            : base(url, layerHandle, position, playState, rotation, pipelineType, enableGpuDecode, stretchVideoToFitCell, enableLiveTimestamp)
        {
            this.Authentication = authentication;
            this.PullRate = pullRate;
        }

        public string Authentication { get; }
        public TimeSpan PullRate { get; }
    }
}
