// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using Dranetia.Serenity.Enums;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Resources;

    public interface ISerDataInterface
    {
        int? Bitrate { get; }

        Task<ISerDataSession> CreateMjpegDataSession(SerNewMjpegDataSession newDataSession);

        string EndPoint { get; }

        bool IsD1Resolution();

        bool IsMulticast { get; }

        bool IsSIFResolution();

        bool IsTranscoded { get; }

        StreamOrdinal Ordinal { get; }

        StreamProtocol Protocol { get; }

        RenderType RenderType { get; }

        double? XResolution { get; }

        double? YResolution { get; }

        System.Collections.Generic.IList<OverlayType> Overlays { get; }
    }
}
