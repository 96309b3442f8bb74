// Stand-in for the video server's client SDK (Dranetia.Serenity): a system's event service.
namespace Dranetia.Serenity.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Utils;

    public interface ISerEventManager
    {
        Task<ISerEventNotifier> GetSerEventNotifierAsync(bool includeClientEvents);

        /// <summary>The events that a query (start, count, sort, search_start_time, search_end_time, situation_type, q) selects, page by page.</summary>
        Task<IList<ISerEvent>> GetEventsAsync(Dictionary<string, string> queryParams, Func<PageData<ISerEvent>, bool> pageCallback = null, int pageSize = 100);

        /// <summary>The client push events since a time (at most maxEvents), to replay those missed while logged off.</summary>
        Task<IList<ISerEvent>> GetRetroactiveClientPushWebSocketEvents(int maxEvents, DateTime searchStartTime);
        /// <summary>Raises an event of the client on the system.</summary>
        Task<bool> AddClientEvent2(ISerNewEvent newEvent);
    }
}
