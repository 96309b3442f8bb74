// Stand-in for the video server's client SDK (Dranetia.Serenity): the past events the client can ask the server for.
namespace Dranetia.Serenity.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ISerEvents
    {
        Task<IList<ISerEvent>> GetRetroactiveWebSocketEvents(int maxEvents, DateTime? searchStartTime = null);
    }
}
