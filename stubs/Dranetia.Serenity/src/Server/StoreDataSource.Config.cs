// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a data source's stream encodings, smart
// compression and motion settings, kept in the store, and its relations to the video sources.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public partial class StoreDataSource : ISerResourceBase
    {
        /// <summary>The encodings of the source's primary and secondary streams.</summary>
        public Task<List<ISerConfigVideoEncoding>> GetConfigVideoEncodingsAsync() =>
            Task.FromResult(new[] { VideoStreamSourceType.Primary, VideoStreamSourceType.Secondary }
                .Select(s => (ISerConfigVideoEncoding)Store.ConfigSection<StoreConfigVideoEncoding>(ID, "video_encoding_" + s, _device)).ToList());

        public Task<ISerConfigSmartCompression> GetConfigSmartCompressionAsync() =>
            Task.FromResult<ISerConfigSmartCompression>(Store.ConfigSection<StoreConfigSmartCompression>(ID, "smart_compression", _device));

        public Task<ISerConfigMotion> GetConfigMotionAsync() =>
            Task.FromResult<ISerConfigMotion>(Store.ConfigSection<StoreConfigMotion>(ID, "motion", _device));

        /// <summary>Each other source of the system, linked when this source is its audio; linking sets it so.</summary>
        public Task<SerResourceRels> GetVideoRels() => Task.FromResult(new SerResourceRels
        {
            Items = Store.DataSources().OfType<StoreDataSource>().Where(d => d.ID != ID).Select(d => (SerResourceRel)new VideoRel((StoreDataSource)(Origin ?? this), d)
            {
                Linked = d.AudioDataSource?.ID == ID,
                ResourceRef = new SerResourceRef(d.ID, "data_source"),
            }).ToList(),
        });
    
        public Task<List<ISerAnalyticSession>> GetAnalyticSessionsAsync() => Task.FromResult(Store.AnalyticSessions(null, ID));
    
        /// <summary>A video source's relation to this (audio) source: linking makes this its audio ("admin/data_source_modified").</summary>
        private class VideoRel : SerResourceRel
        {
            private readonly StoreDataSource _audio;
            private readonly StoreDataSource _video;

            public VideoRel(StoreDataSource audio, StoreDataSource video)
            {
                _audio = audio;
                _video = video;
            }

            public override Task SetLink(bool linked)
            {
                Linked = linked;
                _audio.Store.Change(() => _video.AudioDataSource = linked ? _audio : _video.AudioDataSource?.ID == _audio.ID ? null : _video.AudioDataSource);
                _audio.Store.Publish("admin/data_source_modified", _video.ID, new Dictionary<string, object> { ["audio_data_source_id"] = _video.AudioDataSource?.ID });
                return Task.CompletedTask;
            }
        }
    }
}
