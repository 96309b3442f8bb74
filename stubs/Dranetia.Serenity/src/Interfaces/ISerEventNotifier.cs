// Stand-in for the video server's client SDK (Dranetia.Serenity): a resource interface of the server.
namespace Dranetia.Serenity.Interfaces
{
    using System;

    public interface ISerEventNotifier
    {
        /// <summary>Raised for each event of the system once subscribed.</summary>
        event EventHandler<ISerEvent> OnEventReceived;

        void SubscribeForNotifications();
    }
}
