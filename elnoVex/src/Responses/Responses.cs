namespace elnoVex.Responses
{
    using Functional.Option;

    using utils;

    /// <summary>The status of a command; what a reply carries beyond it is optional, absent when the unit sent none.</summary>
    public class ResponseBase
    {
        public ResponseBase(Status result)
        {
            this.Result = result;
        }

        public Status Result { get; }

        public bool Success => this.Result == Status.OK;

        public override string ToString() => $"{this.GetType().Name} {this.Result}";
    }

    /// <summary>The reply to an add (video, audio, export): the new stream's handle.</summary>
    public class ProcessAddResponse : ResponseBase
    {
        public ProcessAddResponse(Status result) : base(result)
        {
        }

        public ProcessAddResponse(Status result, uint newProcessHandle) : base(result)
        {
            this.NewProcessHandle = newProcessHandle;
        }

        public Option<uint> NewProcessHandle { get; }
    }

    public class VideoStopResponse : ResponseBase
    {
        public VideoStopResponse(Status result) : base(result)
        {
        }
    }

    public class VideoGetInfoResponse : ResponseBase
    {
        public VideoGetInfoResponse(Status result) : base(result)
        {
        }

        public VideoGetInfoResponse(Status result, int width, int height, float frameRate, long lastFrameTime, string url,
            Transport transport, string multicastGroup, int clientPortMin, int clientPortMax, VideoEncoding encoding, string encodingProfile)
            : base(result)
        {
            this.Width = width;
            this.Height = height;
            this.FrameRate = frameRate;
            this.LastFrameTime = lastFrameTime;
            this.Url = url;
            this.Transport = transport;
            this.MulticastGroup = multicastGroup;
            this.ClientPortMin = clientPortMin;
            this.ClientPortMax = clientPortMax;
            this.Encoding = encoding;
            this.EncodingProfile = encodingProfile;
        }

        public Option<int> Width { get; }
        public Option<int> Height { get; }
        public Option<float> FrameRate { get; }
        public Option<long> LastFrameTime { get; }
        public Option<string> Url { get; }
        public Option<Transport> Transport { get; }
        public Option<string> MulticastGroup { get; }
        public Option<int> ClientPortMin { get; }
        public Option<int> ClientPortMax { get; }
        public Option<VideoEncoding> Encoding { get; }
        public Option<string> EncodingProfile { get; }

        public override string ToString() => $"{base.ToString()} {this.Width}x{this.Height} @{this.FrameRate} {this.Url}";
    }

    /// <summary>Where the stream's cell and crop are on the unit's screen.</summary>
    public class VideoGetCellInfoResponse : ResponseBase
    {
        public VideoGetCellInfoResponse(Status result) : base(result)
        {
        }

        public VideoGetCellInfoResponse(Status result, VideoCellChange info) : base(result)
        {
            this.Info = info;
        }

        public VideoCellChange Info { get; }
    }

    public class VideoStatsResponse : ResponseBase
    {
        public VideoStatsResponse(Status result) : base(result)
        {
        }

        public VideoStatsResponse(Status result, int bitrate, int numLostPackets, StartUpMode currentMode, int rtxCount,
            bool isGpuAccelerationEnabled, bool isIFrameOnlyMode, float decodedFramerate, float renderedFramerate,
            long vxdStartTimeUSec, long rtspConnectStartTimeUSec, long rtspCommStartTimeUSec, long rtspPlay1TimeUSec,
            long rtspPlay2TimeUSec, long firstPacketTimeUSec, long firstIFrameStartTimeUSec, long firstIFrameEndTimeUSec,
            long firstFrameTimeUSec, int pipelineLatencyMSec, float lateFramesRatio, int avgFrameLatenessInUSec)
            : base(result)
        {
            this.Bitrate = bitrate;
            this.NumLostPackets = numLostPackets;
            this.CurrentMode = currentMode;
            this.RtxCount = rtxCount;
            this.IsGpuAccelerationEnabled = isGpuAccelerationEnabled;
            this.IsIFrameOnlyMode = isIFrameOnlyMode;
            this.DecodedFramerate = decodedFramerate;
            this.RenderedFramerate = renderedFramerate;
            this.VxdStartTimeUSec = vxdStartTimeUSec;
            this.RtspConnectStartTimeUSec = rtspConnectStartTimeUSec;
            this.RtspCommStartTimeUSec = rtspCommStartTimeUSec;
            this.RtspPlay1TimeUSec = rtspPlay1TimeUSec;
            this.RtspPlay2TimeUSec = rtspPlay2TimeUSec;
            this.FirstPacketTimeUSec = firstPacketTimeUSec;
            this.FirstIFrameStartTimeUSec = firstIFrameStartTimeUSec;
            this.FirstIFrameEndTimeUSec = firstIFrameEndTimeUSec;
            this.FirstFrameTimeUSec = firstFrameTimeUSec;
            this.PipelineLatencyMSec = pipelineLatencyMSec;
            this.LateFramesRatio = lateFramesRatio;
            this.AvgFrameLatenessInUSec = avgFrameLatenessInUSec;
        }

        public Option<int> Bitrate { get; }
        public Option<int> NumLostPackets { get; }
        public Option<StartUpMode> CurrentMode { get; }
        public Option<int> RtxCount { get; }
        public Option<bool> IsGpuAccelerationEnabled { get; }
        public Option<bool> IsIFrameOnlyMode { get; }
        public Option<float> DecodedFramerate { get; }
        public Option<float> RenderedFramerate { get; }
        public Option<long> VxdStartTimeUSec { get; }
        public Option<long> RtspConnectStartTimeUSec { get; }
        public Option<long> RtspCommStartTimeUSec { get; }
        public Option<long> RtspPlay1TimeUSec { get; }
        public Option<long> RtspPlay2TimeUSec { get; }
        public Option<long> FirstPacketTimeUSec { get; }
        public Option<long> FirstIFrameStartTimeUSec { get; }
        public Option<long> FirstIFrameEndTimeUSec { get; }
        public Option<long> FirstFrameTimeUSec { get; }
        public Option<int> PipelineLatencyMSec { get; }
        public Option<float> LateFramesRatio { get; }
        public Option<int> AvgFrameLatenessInUSec { get; }

        public override string ToString() => $"{base.ToString()} bitrate {this.Bitrate}, lost {this.NumLostPackets}, mode {this.CurrentMode}";
    }

    /// <summary>A snapshot the unit wrote: the file's path on the unit and the time of the frame.</summary>
    public class VideoSnapshotResponse : ResponseBase
    {
        public VideoSnapshotResponse(Status result) : base(result)
        {
        }

        public VideoSnapshotResponse(Status result, string path, long time) : base(result)
        {
            this.Path = path;
            this.Time = time;
        }

        public Option<string> Path { get; }

        public Option<long> Time { get; }
    }

    public class AudioGetInfoResponse : ResponseBase
    {
        public AudioGetInfoResponse(Status result) : base(result)
        {
        }

        public AudioGetInfoResponse(Status result, float sampleRate, long lastFrameTime) : base(result)
        {
            this.SampleRate = sampleRate;
            this.LastFrameTime = lastFrameTime;
        }

        public Option<float> SampleRate { get; }

        public Option<long> LastFrameTime { get; }
    }
}
