using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.ViewModel
{
    /// <summary>
    /// Gathers the messages of one type that the messenger sends and, once the interval has passed since the first
    /// of them, hands the list on to every registered recipient, so a burst of messages runs each handler once.
    /// </summary>
    public class MessageAggregator<T>
    {
        private readonly TimeSpan _interval;
        private readonly Dictionary<object, Func<IList<T>, Task>> _recipients = new Dictionary<object, Func<IList<T>, Task>>();
        private readonly object _lock = new object();
        private Timer _timer;
        private List<T> _pending = new List<T>();

        public MessageAggregator(IMessenger messenger, TimeSpan interval)
        {
            _interval = interval;
            messenger.Register<T>(this, OnMessage);
        }

        public void Register(object recipient, Func<IList<T>, Task> action)
        {
            lock (_lock)
            {
                _recipients[recipient] = action;
            }
        }

        public void Unregister(object recipient)
        {
            lock (_lock)
            {
                _recipients.Remove(recipient);
            }
        }

        private void OnMessage(T message)
        {
            lock (_lock)
            {
                _pending.Add(message);
                if (_timer == null)
                {
                    _timer = new Timer(_ => Send(), null, _interval, Timeout.InfiniteTimeSpan);
                }
            }
        }

        private void Send()
        {
            List<Func<IList<T>, Task>> actions;
            List<T> messages;
            lock (_lock)
            {
                _timer?.Dispose();
                _timer = null;
                messages = _pending;
                _pending = new List<T>();
                actions = _recipients.Values.ToList();
            }

            foreach (var action in actions)
            {
                action(messages);
            }
        }
    }
}
