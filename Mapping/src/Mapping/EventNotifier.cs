/*
 * Keeps one web socket connection to a given URL open and passes each non-blank text message to
 * the client control on the WPF dispatcher thread. SubscribeForNotifications tears down any
 * previous socket, builds a new one with the client's auth token as a header, attaches the four
 * socket handlers and opens it. ClearWebSocket is the single teardown path shared by unsubscribe
 * and the closed handler, and it always leaves _websocket null so that a later subscribe starts
 * fresh.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using WebSocket4Net;
using Mapping.Util;

namespace Mapping
{
    /// <summary>
    /// Handles notifying our plugin of events with the help of web socket.
    /// </summary>
    public class EventNotifier
    {
        public event EventHandler<Event> SerEvent;
        public event EventHandler NotificationError;
        public event EventHandler NotificationsEnded;

        /// <summary>
        /// initializes a new instance of the Event Notifier class.
        /// </summary>
        public EventNotifier(string webSocketUrl, MainUserControl client)
        {
            _webSocketUrl = webSocketUrl;
            _client = client;
        }
        
        /// <summary>
        /// This method clears all the delegates to the active event notifier.
        /// </summary>
        private void ClearWebSocket()
        {
            if (_websocket == null)
            {
                // Nothing to clean up
                return;
            }

            try
            {
                // Handlers are detached before Close so that closing this socket cannot call back
                // into WebSocketClosedHandler, which would raise NotificationsEnded a second time
                // and re-enter this method.
                _websocket.Closed -= WebSocketClosedHandler;
                _websocket.Error -= WebSocketErrorHandler;
                _websocket.MessageReceived -= WebSocketMessageReceivedHandler;
                _websocket.Opened -= WebSocketOpenedHandler;

                if (_websocket.State == WebSocketState.Open ||
                    _websocket.State == WebSocketState.Connecting)
                {
                    _websocket.Close();
                }
            }
            catch (Exception)
            {
                // Ignore
            }
            // Reset even when detaching or closing threw, so the next subscribe never reuses a
            // half-closed socket.
            _websocket = null;
        }

        /// <summary>
        /// Subscribes for notifications.
        /// </summary>
        public void SubscribeForNotifications()
        {
            // Dropping the old socket first keeps at most one socket's handlers attached to this
            // notifier.
            ClearWebSocket();
            var customHeaders = new List<KeyValuePair<string, string>>();
            if (_client != null)
                customHeaders.Add(new KeyValuePair<string, string>("auth_token", _client.AuthToken));
            _websocket = new WebSocket(_webSocketUrl, "", customHeaders, null, "", "", WebSocketVersion.None);
            _websocket.Closed += WebSocketClosedHandler;
            _websocket.Error += WebSocketErrorHandler;
            _websocket.MessageReceived += WebSocketMessageReceivedHandler;
            _websocket.Opened += WebSocketOpenedHandler;
            // Open returns before the connection is made; success or failure is reported later
            // through the Opened, Error and Closed handlers.
            _websocket.Open();
        }

        /// <summary>
        /// Unscribes notifications
        /// </summary>
        public void UnsubscribeForNotifications()
        {
            if (_websocket == null)
            {
                // Nothing to do
                return;
            }

            // Raised here because ClearWebSocket detaches the Closed handler first, so the
            // socket's own close will not raise it.
            if (NotificationsEnded != null)
            {
                NotificationsEnded(this, new EventArgs());
            }

            ClearWebSocket();
        }

        private void WebSocketOpenedHandler(object sender, EventArgs e)
        {
            Logger.Log("EventNotifier: Websocket opened.");
        }

        private void WebSocketErrorHandler(object sender, EventArgs e)
        {

            Logger.Log("EventNotifier: Websocket error.");
            // An error does not tear the socket down; teardown happens only on close or
            // unsubscribe.
            if (NotificationError != null)
            {
                NotificationError(this, new EventArgs());
            }
        }

        private void WebSocketClosedHandler(object sender, EventArgs e)
        {
            Logger.Log("EventNotifier: Websocket closed.");
            if (NotificationsEnded != null)
            {
                NotificationsEnded(this, new EventArgs());
            }
            ClearWebSocket();
        }

        /// <summary>
        /// This method handles the websocket message received event
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">arguments</param>
        private void WebSocketMessageReceivedHandler(object sender, MessageReceivedEventArgs e)
        {
            // Whitespace-only messages are dropped: for example, "  " trims to empty and the
            // method returns.
            if (string.IsNullOrEmpty(e.Message.Trim()))
                return;

            // BeginInvoke queues the client call on the application's UI thread and returns at
            // once, so the socket's thread never waits on the UI; _client is checked when the
            // queued action runs.
            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                if (_client != null)
                    _client.ProcessSerenityEvent(e.Message);
            }));
        }

        private WebSocket _websocket;
        private string _webSocketUrl;
        private MainUserControl _client;
    }
}
