// Stand-in for the video server behind the client SDK (Dranetia.Serenity): hands a system's events to a client.
namespace Dranetia.Serenity.Server
{
    using System;
    using Dranetia.Serenity.Interfaces;

    internal class StoreEventNotifier : ISerEventNotifier
    {
        private readonly SerenityStore _store;
        private readonly Func<ISerEvent, bool> _filter;

        public StoreEventNotifier(SerenityStore store, Func<ISerEvent, bool> filter)
        {
            _store = store;
            _filter = filter;
        }

        public event EventHandler<ISerEvent> OnEventReceived;

        public void SubscribeForNotifications() => _store.Subscribe(this);

        internal void Deliver(StoreEvent evt)
        {
            if (_filter(evt))
            {
                OnEventReceived?.Invoke(this, evt);
            }
        }
    }
}
