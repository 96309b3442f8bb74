// Stand-in for the video server's client SDK (Dranetia.Serenity): the answer to acknowledging or silencing an event.
namespace Dranetia.Serenity.Interfaces
{

    public class EventPostResult
    {
        public EventPostResult(bool success, ISerEvent updatedEvent)
        {
            Success = success;
            UpdatedEvent = updatedEvent;
        }

        public bool Success { get; }

        /// <summary>The event as the server holds it after the change.</summary>
        public ISerEvent UpdatedEvent { get; }
    }
}
