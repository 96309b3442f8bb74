using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Shared.Alerts;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.Shared.PublicWrappers
{
    public class SerEventArgs : EventArgs
    {
        public SerEventArgs(ISerEvent serEvent)
        {
            SerEvent = serEvent;
        }

        public ISerEvent SerEvent { get; }
    }

    /// <summary>
    /// The event feed of the system a <see cref="SerenityAccessWrapper"/> is logged in to, as .NET
    /// events for a plug-in.
    /// </summary>
    public class EventClientWrapper : IWebSocketManagerCallbacks, IDisposable
    {
        private readonly SerenityAccessWrapper _accessWrapper;
        private WebSocketManager _webSocketManager;

        public EventClientWrapper(SerenityAccessWrapper accessWrapper)
        {
            _accessWrapper = accessWrapper;
        }

        public event EventHandler OnConnectionEstablished;

        public event EventHandler<SerEventArgs> OnEventRecevied;

        public event EventHandler OnConnectionClosed;

        /// <summary>Opens the feed of the authenticated system, closing one opened before.</summary>
        public bool CreateWebSocketForEvents(bool userNotifications = true, bool allEvents = false)
        {
            CloseWebSocket();
            var system = _accessWrapper.SecurityManager.SerSystem;
            if (system == null)
            {
                return false;
            }

            _webSocketManager = new WebSocketManager(system, new[] { this }, userNotifications) { AllEvents = allEvents };
            _webSocketManager.Enabled = true;
            return true;
        }

        public void CloseWebSocket()
        {
            if (_webSocketManager == null)
            {
                return;
            }

            _webSocketManager.Dispose();
            _webSocketManager = null;
            OnConnectionClosed?.Invoke(this, EventArgs.Empty);
        }

        Task IWebSocketManagerCallbacks.WebSocketConnectionEstablished(WebSocketManager sender)
        {
            OnConnectionEstablished?.Invoke(this, EventArgs.Empty);
            return Task.CompletedTask;
        }

        Task IWebSocketManagerCallbacks.WebSocketEventReceived(WebSocketManager sender, ISerEvent serEvent)
        {
            OnEventRecevied?.Invoke(this, new SerEventArgs(serEvent));
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            CloseWebSocket();
        }
    }
}
