// Stand-in for the video server behind the client SDK (Dranetia.Serenity): hands a system's events to a client.
namespace Dranetia.Serenity.Server
{
    using System;
    using Dranetia.Serenity.Interfaces;

    internal class StoreEventNotifier : ISerEventNotifier
    {
        private readonly SerenityStore _store;
        private readonly Func<ISerEvent, bool> _filter;
        private readonly StoreUser _user;

        /// <summary>A notifier of the events the filter passes, handed as a session of the user gets them (when one is given).</summary>
        public StoreEventNotifier(SerenityStore store, Func<ISerEvent, bool> filter, StoreUser user = null)
        {
            _store = store;
            _filter = filter;
            _user = user;
        }

        public event EventHandler<ISerEvent> OnEventReceived;

        public void SubscribeForNotifications() => _store.Subscribe(this);

        internal void Deliver(StoreEvent evt)
        {
            if (_filter(evt))
            {
                OnEventReceived?.Invoke(this, evt.HandedTo(_user));
            }
        }
    }
}
