// Stand-in for the video server's client SDK (Dranetia.Serenity): the past events the client can ask the server for.
namespace Dranetia.Serenity.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ISerEvents
    {
        Task<IList<ISerEvent>> GetRetroactiveWebSocketEvents(int maxEvents, DateTime? searchStartTime = null);

        /// <summary>Whether the user may acknowledge all events at once.</summary>
        Task<bool> CanAcknowledgeAll();

        Task<bool> AcknowledgeAll();

        /// <summary>Posts a client event (a snooze) to the events of a system.</summary>
        Task<bool> AddClientEvent2(string systemId, Resources.Custom.SerClientSnoozeEvent clientEvent);

        /// <summary>The situation (event type) of a system, for one source device when given.</summary>
        Task<ISerSituation> GetSituationByType(string systemId, string situationType, string sourceDeviceId = null);

        Task<List<ISerSituation>> GetSituations();
    }
}
