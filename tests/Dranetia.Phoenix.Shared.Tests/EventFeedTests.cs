using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading.Tasks;
using Dranetia.Phoenix.Shared.Alerts;
using Dranetia.Serenity.Interfaces;
using Xunit;

namespace Dranetia.Phoenix.Shared.Tests
{
    /// <summary>The event feed that alerts, events and the plug-ins' wrappers listen to.</summary>
    public class EventFeedTests
    {
        private class Notifier : ISerEventNotifier
        {
            public event EventHandler<ISerEvent> OnEventReceived;
            public bool Subscribed { get; private set; }
            public void SubscribeForNotifications() { Subscribed = true; }
            public void Raise(string situation) { OnEventReceived?.Invoke(this, Event(situation)); }
        }

        /// <summary>Answers the one member of the interface that the manager calls.</summary>
        private class Fake<T> : RealProxy
        {
            private readonly Func<string, object> _answer;
            public Fake(Func<string, object> answer) : base(typeof(T)) { _answer = answer; }
            public T Instance => (T)GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(_answer(call.MethodName), null, 0, call.LogicalCallContext, call);
            }
        }

        private static ISerEvent Event(string situation)
        {
            return new Fake<ISerEvent>(m => m == "get_Situation_Type" ? situation : null).Instance;
        }

        private class Recorder : IWebSocketManagerCallbacks
        {
            public int Connections;
            public readonly List<string> Situations = new List<string>();

            public Task WebSocketConnectionEstablished(WebSocketManager sender)
            {
                Connections++;
                return Task.CompletedTask;
            }

            public Task WebSocketEventReceived(WebSocketManager sender, ISerEvent serEvent)
            {
                Situations.Add(serEvent.Situation_Type);
                return Task.CompletedTask;
            }
        }

        [Fact]
        public void Only_the_situations_of_interest_reach_the_callbacks_while_enabled()
        {
            var notifier = new Notifier();
            var system = new Fake<ISerSystem>(m => m == "GetSerEventNotifierAsync" ? Task.FromResult<ISerEventNotifier>(notifier) : null).Instance;
            var recorder = new Recorder();
            var manager = new WebSocketManager(system, new[] { recorder }, new HashSet<string> { "alarm/raised" });

            manager.Enabled = true;
            notifier.Raise("admin/user_added");
            notifier.Raise("alarm/raised");
            manager.Enabled = false;
            notifier.Raise("alarm/raised");

            Assert.True(notifier.Subscribed);
            Assert.Equal(1, recorder.Connections);
            Assert.Equal(new[] { "alarm/raised" }, recorder.Situations);
        }

        [Fact]
        public void A_disposed_manager_cannot_be_enabled_again()
        {
            var notifier = new Notifier();
            var system = new Fake<ISerSystem>(m => m == "GetSerEventNotifierAsync" ? Task.FromResult<ISerEventNotifier>(notifier) : null).Instance;
            var recorder = new Recorder();
            var manager = new WebSocketManager(system, new[] { recorder }, true);

            manager.Dispose();
            manager.Enabled = true;
            notifier.Raise("alarm/raised");

            Assert.False(manager.Enabled);
            Assert.False(notifier.Subscribed);
            Assert.Empty(recorder.Situations);
        }
    }
}
