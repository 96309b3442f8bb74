using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.Shared.Alerts
{
    /// <summary>
    /// Listens to one system's event feed while <see cref="Enabled"/>, and hands each event (of the
    /// situations of interest, if any are given) to the callbacks.
    /// </summary>
    public class WebSocketManager : IDisposable
    {
        private readonly IList<IWebSocketManagerCallbacks> _callbacks;
        private readonly ISet<string> _situationsOfInterest;
        private readonly bool _userNotifications;
        private readonly object _lock = new object();
        private ISerEventNotifier _notifier;
        private bool _enabled;
        private bool _disposed;

        /// <param name="userNotifications">Whether the feed includes the user's own notifications.</param>
        public WebSocketManager(ISerSystem system, IEnumerable<IWebSocketManagerCallbacks> callbacks, bool userNotifications)
        {
            System = system;
            _callbacks = callbacks?.ToList() ?? new List<IWebSocketManagerCallbacks>();
            _userNotifications = userNotifications;
        }

        /// <param name="situationsOfInterest">Only events of these situation types are handed on.</param>
        public WebSocketManager(ISerSystem system, IEnumerable<IWebSocketManagerCallbacks> callbacks, ISet<string> situationsOfInterest)
            : this(system, callbacks, false)
        {
            _situationsOfInterest = situationsOfInterest;
        }

        public ISerSystem System { get; }

        /// <summary>Whether the feed also carries events this user's own client pushed.</summary>
        internal bool AllEvents { get; set; }

        /// <summary>Setting true opens the feed; false stops handing on events.</summary>
        public bool Enabled
        {
            get { lock (_lock) { return _enabled; } }
            set
            {
                lock (_lock)
                {
                    if (_enabled == value || (value && _disposed))
                    {
                        return;
                    }

                    _enabled = value;
                }

                if (value)
                {
                    Connect().ContinueWith(t => Trace.TraceError($"Event feed of {System?.Name} failed: {t.Exception}"),
                        TaskContinuationOptions.OnlyOnFaulted);
                }
                else
                {
                    Disconnect();
                }
            }
        }

        private async Task Connect()
        {
            var notifier = await System.GetSerEventNotifierAsync(_userNotifications, AllEvents).ConfigureAwait(false);
            lock (_lock)
            {
                if (!_enabled || notifier == null)
                {
                    return;
                }

                _notifier = notifier;
                _notifier.OnEventReceived += OnEventReceived;
            }

            notifier.SubscribeForNotifications();
            foreach (var callback in _callbacks)
            {
                await callback.WebSocketConnectionEstablished(this).ConfigureAwait(false);
            }
        }

        private void Disconnect()
        {
            lock (_lock)
            {
                if (_notifier != null)
                {
                    _notifier.OnEventReceived -= OnEventReceived;
                    _notifier = null;
                }
            }
        }

        private void OnEventReceived(object sender, ISerEvent serEvent)
        {
            if (serEvent == null || !Enabled)
            {
                return;
            }

            if (_situationsOfInterest != null && !_situationsOfInterest.Contains(serEvent.Situation_Type))
            {
                return;
            }

            foreach (var callback in _callbacks)
            {
                callback.WebSocketEventReceived(this, serEvent)?.ContinueWith(
                    t => Trace.TraceError($"Handling event {serEvent.Situation_Type} failed: {t.Exception}"),
                    TaskContinuationOptions.OnlyOnFaulted);
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _disposed = true;
                _enabled = false;
            }

            Disconnect();
        }
    }
}
