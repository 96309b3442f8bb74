/*
 * Creates WebSocketManager listeners on the current Serenity system for a caller's set of
 * situations, adapting plain, event-only and async callbacks to IWebSocketManagerCallbacks. Every
 * manager is also added to a CompositeDisposable. Clearing that composite on
 * SelectedSiteChangingMessage disposes all of them, so listeners stop as the site is about to
 * change. Callers receive the manager as an IDisposable to stop it earlier.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.Shared.Alerts;
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Services
{
    internal class SerenityEventService : ISerenityEventService
    {
        private readonly ISerenityClientService _serenityClient;
        private readonly CompositeDisposable _listeners = new();

        public SerenityEventService(ISerenityClientService serenityClient, IMessenger messenger)
        {
            _serenityClient = serenityClient;

            messenger.Register<SelectedSiteChangingMessage>(this, this.OnSelectedSiteChanging);
        }

        private void OnSelectedSiteChanging(SelectedSiteChangingMessage obj)
        {
            // Clear disposes every listener and empties the collection, so listeners created after
            // the change start a fresh set.
            this._listeners.Clear();
        }

        public IDisposable ListenForEvents(ISet<string> situationsOfInterest, Action onEventAgnostic, Action? onConnected = null)
        {
            // Overload for callers that only need to know an event happened; the event itself is
            // discarded.
            return ListenForEvents(situationsOfInterest, (ISerEvent e) => onEventAgnostic(), onConnected);
        }

        public IDisposable ListenForEvents(ISet<string> situationsOfInterest, Action<ISerEvent> onEvent, Action? onConnected = null)
        {
            var callbacks = new WebSocketCallback(onEvent, onConnected);
            return this.ListenForEvents(situationsOfInterest, callbacks);
        }

        public IDisposable ListenForEvents(ISet<string> situationsOfInterest, Func<ISerEvent, Task> onEventAsync, Action? onConnected = null)
        {
            var callbacks = new WebSocketCallbackAsync(onEventAsync, onConnected);
            return this.ListenForEvents(situationsOfInterest, callbacks);
        }

        /// <summary>
        /// Builds a manager for the system obtained with the client's shared cancellation token
        /// source, with this single callback, and enables it at once. It is kept in _listeners so a
        /// site change can dispose it.
        /// </summary>
        private IDisposable ListenForEvents(ISet<string> situationsOfInterest, IWebSocketManagerCallbacks callback)
        {
            var wsManager = new WebSocketManager(
                this._serenityClient.GetSerSystem(this._serenityClient.SerSystemCancellationTokenSource),
                new[] { callback },
                situationsOfInterest)
            {
                Enabled = true
            };
            this._listeners.Add(wsManager);
            return wsManager;
        }

        /// <summary>
        /// Adapter for synchronous handlers; it returns a completed task so the manager handles
        /// both adapter kinds the same way.
        /// </summary>
        private class WebSocketCallback : IWebSocketManagerCallbacks
        {
            private readonly Action<ISerEvent> _onEvent;
            private readonly Action? _onConnected;

            public WebSocketCallback(Action<ISerEvent> onEvent, Action? onConnected = null)
            {
                this._onEvent = onEvent;
                this._onConnected = onConnected;
            }

            public Task WebSocketConnectionEstablished(WebSocketManager sender)
            {
                // The connection callback is optional and skipped when null.
                this._onConnected?.Invoke();
                return Task.CompletedTask;
            }

            public Task WebSocketEventReceived(WebSocketManager sender, ISerEvent serEvent)
            {
                this._onEvent(serEvent);
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Adapter for async handlers; returning the handler's own task lets the manager await the
        /// handler's completion.
        /// </summary>
        private class WebSocketCallbackAsync : IWebSocketManagerCallbacks
        {
            private readonly Func<ISerEvent, Task> _onEventAsync;
            private readonly Action? _onConnected;

            public WebSocketCallbackAsync(Func<ISerEvent, Task> onEventAsync, Action? onConnected = null)
            {
                this._onEventAsync = onEventAsync;
                this._onConnected = onConnected;
            }

            public Task WebSocketConnectionEstablished(WebSocketManager sender)
            {
                this._onConnected?.Invoke();
                return Task.CompletedTask;
            }

            public Task WebSocketEventReceived(WebSocketManager sender, ISerEvent serEvent)
            {
                return this._onEventAsync(serEvent);
            }
        }
    }
}
