using GalaSoft.MvvmLight.Messaging;
using NodaTime;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// The application's messenger: a message sent from a worker thread is delivered on the UI thread (the receivers
    /// are view models), and a delivery that holds the UI thread long is logged.
    /// </summary>
    public class ThreadSafeMessenger : Messenger
    {
        private static readonly Duration SlowDelivery = Duration.FromMilliseconds(500);
        private readonly IDispatcher _dispatcher;
        private readonly IClock _clock;

        public ThreadSafeMessenger(IDispatcher dispatcher, IClock clock)
        {
            _dispatcher = dispatcher;
            _clock = clock;
        }

        public override void Send<TMessage>(TMessage message) => Deliver(() => base.Send(message), typeof(TMessage).Name);

        public override void Send<TMessage>(TMessage message, object token) => Deliver(() => base.Send(message, token), typeof(TMessage).Name);

        private void Deliver(System.Action send, string messageName)
        {
            if (_dispatcher == null || _dispatcher.CheckAccess())
            {
                var start = _clock?.GetCurrentInstant();
                send();
                var took = _clock?.GetCurrentInstant() - start;
                if (took > SlowDelivery)
                {
                    Log.Debug($"Delivering {messageName} took {took?.TotalMilliseconds:0} ms.");
                }

                return;
            }

            _dispatcher.Invoke(() => Deliver(send, messageName));
        }
    }
}
