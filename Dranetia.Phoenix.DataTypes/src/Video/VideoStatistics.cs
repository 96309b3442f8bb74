using NodaTime;

namespace Dranetia.Phoenix.DataTypes.Video
{
    /// <summary>What the decoder reports about a running stream (the cell's statistics view).</summary>
    public class VideoStatistics
    {
        public VideoStatistics(double bitsPerSecond, int numberOfStartupRetries, bool isKeyFrameOnly,
            long numberOfLostPackets, long numberOfRetransmissions, bool isGpuAccelerationActive,
            CallupTiming callupTiming, long pipelineLatencyInMSec, Framerates framerates, DisplayJitter displayJitter)
        {
            BitsPerSecond = bitsPerSecond;
            NumberOfStartupRetries = numberOfStartupRetries;
            IsKeyFrameOnly = isKeyFrameOnly;
            NumberOfLostPackets = numberOfLostPackets;
            NumberOfRetransmissions = numberOfRetransmissions;
            IsGpuAccelerationActive = isGpuAccelerationActive;
            CallupTiming = callupTiming;
            PipelineLatencyInMSec = pipelineLatencyInMSec;
            Framerates = framerates;
            DisplayJitter = displayJitter;
        }

        /// <summary>Which stream of the data source (0 primary, 1 secondary, ...).</summary>
        public int StreamIndex { get; set; }

        public double BitsPerSecond { get; }

        public int NumberOfStartupRetries { get; }

        public bool IsKeyFrameOnly { get; }

        public long NumberOfLostPackets { get; }

        public long NumberOfRetransmissions { get; }

        public bool IsGpuAccelerationActive { get; }

        public CallupTiming CallupTiming { get; }

        public long PipelineLatencyInMSec { get; }

        public Framerates Framerates { get; }

        public DisplayJitter DisplayJitter { get; }
    }

    public class Framerates
    {
        public Framerates(double decodedFramerate, double renderedFramerate)
        {
            DecodedFramerate = decodedFramerate;
            RenderedFramerate = renderedFramerate;
        }

        public double DecodedFramerate { get; }

        public double RenderedFramerate { get; }
    }

    public class DisplayJitter
    {
        public DisplayJitter(double lateFramesRatio, double avgFrameLatenessInUSec)
        {
            LateFramesRatio = lateFramesRatio;
            AvgFrameLatenessInUSec = avgFrameLatenessInUSec;
        }

        public double LateFramesRatio { get; }

        public double AvgFrameLatenessInUSec { get; }
    }

    /// <summary>When each step of a video call-up happened.</summary>
    public class CallupTiming
    {
        public CallupTiming(Instant videoAddRequestTime, Instant videoAddCallTime, Instant vxdStartTime,
            Instant rtspConnectStartTime, Instant rtspCommStartTime, Instant rtspPlay1Time, Instant rtspPlay2Time,
            Instant firstPacketTime, Instant firstIFrameEndTime, Instant firstFrameTime)
        {
            VideoAddRequestTime = videoAddRequestTime;
            VideoAddCallTime = videoAddCallTime;
            VxdStartTime = vxdStartTime;
            RtspConnectStartTime = rtspConnectStartTime;
            RtspCommStartTime = rtspCommStartTime;
            RtspPlay1Time = rtspPlay1Time;
            RtspPlay2Time = rtspPlay2Time;
            FirstPacketTime = firstPacketTime;
            FirstIFrameEndTime = firstIFrameEndTime;
            FirstFrameTime = firstFrameTime;
        }

        public Instant VideoAddRequestTime { get; }

        public Instant VideoAddCallTime { get; }

        public Instant VxdStartTime { get; }

        public Instant RtspConnectStartTime { get; }

        public Instant RtspCommStartTime { get; }

        public Instant RtspPlay1Time { get; }

        public Instant RtspPlay2Time { get; }

        public Instant FirstPacketTime { get; }

        public Instant FirstIFrameEndTime { get; }

        public Instant FirstFrameTime { get; }
    }
}
