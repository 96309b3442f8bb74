// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System.Collections.Generic;

    public interface ISerConfigVxStorage
    {
        bool? GapFiller { get; set; }

        int? GapFillerAttempts { get; set; }

        int? GapFillerDownloads { get; set; }

        int? GapFillerInterval { get; set; }

        bool IsVideoStreamSource2Supported { get; }

        int? MaxOutboundBitrate { get; set; }

        int? PruningThreshold { get; set; }

        double RetentionLimit { get; set; }

        VideoStreamSourceType VideoStreamSource { get; set; }

        VideoStreamSourceType? VideoStreamSource2 { get; set; }

        List<VideoStreamSourceType> VideoStreamSourceSupportedTypes { get; }

        string XCast { get; set; }

        System.Threading.Tasks.Task<Dranetia.Serenity.Utils.SerenityResponse> SaveAsync();
    }
}
