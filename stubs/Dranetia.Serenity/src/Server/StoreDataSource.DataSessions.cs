// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the MJPEG data sessions open on a data
// source's streams.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreDataSource
    {
        public Task<IList<ISerDataSession>> GetDataSessionsAsync() => Task.FromResult(StoreDataInterface.SessionsOf(this));
    }
}
