// Stand-in for the video server's client SDK (Dranetia.Serenity): the past events the client can ask the server for.
namespace Dranetia.Serenity.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ISerEvents
    {
        Task<IList<ISerEvent>> GetRetroactiveWebSocketEvents(int maxEvents, DateTime? searchStartTime = null);

        /// <summary>Sends a client event to every connected system.</summary>
        Task<bool> AddClientEvent(ISerNewEvent newEvent);

        /// <summary>Sends a client event to one system.</summary>
        Task<bool> AddClientEvent(string systemId, ISerNewEvent newEvent);

        Task<bool> AddClientEvent2(ISerNewEvent newEvent);

        Task<bool> AddClientEvent2(string systemId, ISerNewEvent newEvent);
    }
}
