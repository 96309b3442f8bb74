// Stand-in for the video server's client SDK (Dranetia.Serenity): the events of the connected systems that the client
// reads and adds.
namespace Dranetia.Serenity.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ISerEvents
    {
        Task<IList<ISerEvent>> GetRetroactiveWebSocketEvents(int maxEvents, DateTime? searchStartTime = null);

        /// <summary>Adds a client event on every connected system; true when all took it.</summary>
        Task<bool> AddClientEvent2(ISerNewEvent newEvent);

        /// <summary>Whether the user may add client events on the system (on every connected system when none is named).</summary>
        Task<bool> HasAddClientEventPermission(string systemId = null);

        /// <summary>Sends a client event to every connected system.</summary>
        Task<bool> AddClientEvent(ISerNewEvent newEvent);

        /// <summary>Sends a client event to one system.</summary>
        Task<bool> AddClientEvent(string systemId, ISerNewEvent newEvent);

        Task<bool> AddClientEvent2(string systemId, ISerNewEvent newEvent);
    }
}
