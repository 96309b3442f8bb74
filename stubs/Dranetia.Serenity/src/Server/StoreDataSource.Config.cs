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

        /// <summary>Each other source of the system, linked when this source is its audio.</summary>
        public Task<SerResourceRels> GetVideoRels() => Task.FromResult(new SerResourceRels
        {
            Items = Store.DataSources().Where(d => d.ID != ID).Select(d => new SerResourceRel
            {
                Linked = d.AudioDataSource?.ID == ID,
                ResourceRef = new SerResourceRef(d.ID, "data_source"),
            }).ToList(),
        });
    
        public Task<List<ISerAnalyticSession>> GetAnalyticSessionsAsync() => Task.FromResult(Store.AnalyticSessions(null, ID));
    }
}
