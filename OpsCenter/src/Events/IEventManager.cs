using Dranetia.Phoenix.Shared.Alerts;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Serenity.Interfaces;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Events
{
    /// <summary>
    /// Manages handling events for opscenter, from interpreting the ISerEvent to updating
    /// the UI to reflect the event.
    /// </summary>
    public interface IEventManager : IWebSocketManagerCallbacks
    {
        /// <summary>
        /// Takes the event together with its alert and updates the UI.
        /// </summary>
        Task HandleEvent(ISerEvent evnt, IAlert alert);
    }
}
