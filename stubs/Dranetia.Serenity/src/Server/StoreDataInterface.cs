// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a stream a data source offers (its data
// interface): an RTSP endpoint (else an HTTP one, for a picture protocol) on the system that names the system, the
// source and the stream; its MJPEG data sessions give the source's pictures.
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

        internal StoreDataInterface(SerenityStore store, StoreDataSource dataSource, StreamOrdinal ordinal, StreamProtocol protocol = StreamProtocol.Rtsp)
        {
            _store = store;
            _dataSource = dataSource;
            Ordinal = ordinal;
            Protocol = protocol;
            XResolution = ordinal == StreamOrdinal.Primary ? 1920 : ordinal == StreamOrdinal.Secondary ? 704 : 352;
            YResolution = ordinal == StreamOrdinal.Primary ? 1080 : ordinal == StreamOrdinal.Secondary ? 480 : 240;
        }

        public string EndPoint => (Protocol == StreamProtocol.Rtsp ? "rtsp" : "http") +
                                  $"://{_store.Address}/{_store.Id}/{_dataSource.ID}/{Ordinal.ToString().ToLowerInvariant()}" +
                                  (Protocol == StreamProtocol.Rtsp ? string.Empty : "/" + Protocol.ToString().ToLowerInvariant());

        public StreamProtocol Protocol { get; }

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
            Task.FromResult<ISerDataSession>(new StoreDataSession(_dataSource, newDataSession));

        public override string ToString() => EndPoint;
    }
}
