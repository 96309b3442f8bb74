// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the recordings of a system's data sources.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreSystem
    {
        /// <summary>The recordings of the data source in the span; none when the system holds no such data source.</summary>
        public Task<IList<ISerClip>> GetClipsAsync(ClipType type, DateTime startTime, DateTime endTime, string dataSourceID) =>
            (_store.FindDataSource(dataSourceID) as StoreDataSource)?.GetClipsAsync(type, startTime, endTime)
            ?? Task.FromResult<IList<ISerClip>>(new List<ISerClip>());
    }
}
