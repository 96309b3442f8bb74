// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a stream a data source offers (its data
// interface): an RTSP endpoint on the system that names the system, the source and the stream.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    /// <summary>The primary stream is full HD, the secondary D1, the others SIF; none is transcoded or multicast.</summary>
    public class StoreDataInterface : ISerDataInterface
    {
        private readonly SerenityStore _store;
        private readonly StoreDataSource _dataSource;

        internal StoreDataInterface(SerenityStore store, StoreDataSource dataSource, StreamOrdinal ordinal)
        {
            _store = store;
            _dataSource = dataSource;
            Ordinal = ordinal;
            XResolution = ordinal == StreamOrdinal.Primary ? 1920 : ordinal == StreamOrdinal.Secondary ? 704 : 352;
            YResolution = ordinal == StreamOrdinal.Primary ? 1080 : ordinal == StreamOrdinal.Secondary ? 480 : 240;
        }

        public string EndPoint => $"rtsp://{_store.Address}/{_store.Id}/{_dataSource.ID}/{Ordinal.ToString().ToLowerInvariant()}";

        public StreamProtocol Protocol => StreamProtocol.Rtsp;

        public StreamOrdinal Ordinal { get; }

        public int? Bitrate => null;

        public bool IsMulticast => false;

        public bool IsTranscoded => false;

        public RenderType RenderType => RenderType.Normal;

        public double? XResolution { get; }

        public double? YResolution { get; }

        public IList<OverlayType> Overlays { get; } = new List<OverlayType>();

        public bool IsD1Resolution() => XResolution == 704;

        public bool IsSIFResolution() => XResolution == 352;

        public Task<ISerDataSession> CreateMjpegDataSession(SerNewMjpegDataSession newDataSession) =>
            throw new NotSupportedException(nameof(CreateMjpegDataSession) + " is not held by the stand-in server.");

        public override string ToString() => EndPoint;
    }
}
