// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a stream a data source offers (its data
// interface): an RTSP endpoint (else an HTTP one on the system's HTTP side, for a picture protocol) on the system that
// names the system, the source and the stream; its MJPEG data sessions give the source's pictures, which a GET of the
// HTTP endpoint pulls (SerenityHttpServer).
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    /// <summary>The primary stream is full HD, the secondary D1, the others SIF; none is transcoded or multicast.</summary>
    public class StoreDataInterface : ISerDataInterface
    {
        private readonly SerenityStore _store;
        private readonly StoreDataSource _dataSource;
        private readonly List<StoreDataSession> _sessions = new List<StoreDataSession>();

        internal StoreDataInterface(SerenityStore store, StoreDataSource dataSource, StreamOrdinal ordinal, StreamProtocol protocol = StreamProtocol.Rtsp)
        {
            _store = store;
            _dataSource = dataSource;
            Ordinal = ordinal;
            Protocol = protocol;
            XResolution = ordinal == StreamOrdinal.Primary ? 1920 : ordinal == StreamOrdinal.Secondary ? 704 : 352;
            YResolution = ordinal == StreamOrdinal.Primary ? 1080 : ordinal == StreamOrdinal.Secondary ? 480 : 240;
        }

        public string EndPoint => Protocol == StreamProtocol.Rtsp
            ? $"rtsp://{_store.Address}/{Path}"
            : new Uri(_store.HttpBase ?? new Uri($"http://{_store.Address}/"), Path + "/" + Protocol.ToString().ToLowerInvariant()).AbsoluteUri;

        private string Path => $"{_store.Id}/{_dataSource.ID}/{Ordinal.ToString().ToLowerInvariant()}";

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

        public Task<ISerDataSession> CreateMjpegDataSession(SerNewMjpegDataSession newDataSession)
        {
            var session = new StoreDataSession(_dataSource, newDataSession);
            _store.Change(() =>
            {
                lock (_sessions)
                {
                    _sessions.RemoveAll(s => s.IsDeleted);
                    _sessions.Add(session);
                }

                return session;
            });

            return Task.FromResult<ISerDataSession>(session);
        }

        /// <summary>The MJPEG data sessions on the source's streams that are not deleted, oldest first.</summary>
        internal static IList<ISerDataSession> SessionsOf(StoreDataSource dataSource) =>
            (dataSource.DataInterfaces ?? new List<ISerDataInterface>()).OfType<StoreDataInterface>().SelectMany(i => i.OpenSessions()).ToList<ISerDataSession>();

        /// <summary>
        /// The JPEG picture a GET of a picture stream's endpoint (path /{system}/{source}/{stream}/{protocol}) pulls: that
        /// of the stream's newest session, at its time moved on to now; null when no session is open or it has no picture.
        /// </summary>
        internal static byte[] PullFrame(SerenityStore store, string path)
        {
            var stream = store.DataSources().SelectMany(d => d.DataInterfaces ?? new List<ISerDataInterface>()).OfType<StoreDataInterface>()
                .FirstOrDefault(i => i.Protocol != StreamProtocol.Rtsp && new Uri(i.EndPoint).AbsolutePath == path);
            var session = stream?.OpenSessions().LastOrDefault();
            session?.Refresh();
            return session?.JpegFrame();
        }

        private List<StoreDataSession> OpenSessions()
        {
            lock (_sessions)
            {
                return _sessions.Where(s => !s.IsDeleted).ToList();
            }
        }

        public override string ToString() => EndPoint;
    }
}
