using GalaSoft.MvvmLight.Messaging;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Alerts
{
    /// <summary>
    /// Provides a message that contains event data from the ICU and the event's
    /// handled state.
    /// </summary>
    public class EventReceivedMessage : MessageBase
    {
        public EventReceivedMessage(ISerEvent serEvent)
        {
            SerEvent = serEvent;
        }

        public ISerEvent SerEvent { get; private set; }

        /// <summary>
        /// Settable by any recipient, so later handlers can see that an earlier one already handled
        /// the event.
        /// </summary>
        public bool IsHandled { get; set; }
    }
}
