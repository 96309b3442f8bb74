// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;

    public interface ISerConfigVxStorage
    {
        bool? GapFiller { get; }

        int? GapFillerAttempts { get; }

        int? GapFillerDownloads { get; }

        int? GapFillerInterval { get; }

        bool IsVideoStreamSource2Supported { get; }

        int? MaxOutboundBitrate { get; }

        int? PruningThreshold { get; }

        double RetentionLimit { get; }

        VideoStreamSourceType VideoStreamSource { get; }

        VideoStreamSourceType? VideoStreamSource2 { get; }

        List<VideoStreamSourceType> VideoStreamSourceSupportedTypes { get; }

        string XCast { get; }
    }
}
