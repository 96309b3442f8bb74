using System;
using System.Collections.Generic;
using System.Linq;

namespace Dranetia.Phoenix.Common.NamedPipes
{
    /// <summary>Hands the messages that arrive to the recipients registered for their type.</summary>
    public abstract class NamedPipesManagerBase
    {
        private readonly object _sync = new object();
        private readonly List<Registration> _registrations = new List<Registration>();

        public void RegisterForMessages<TMessage>(object recipient, Action<TMessage> action) where TMessage : NamedPipesMessage
        {
            lock (_sync)
            {
                _registrations.Add(new Registration(recipient, typeof(TMessage), msg => action((TMessage)msg)));
            }
        }

        public void UnregisterForMessages(object recipient)
        {
            lock (_sync)
            {
                _registrations.RemoveAll(r => ReferenceEquals(r.Recipient, recipient));
            }
        }

        /// <summary>Calls every recipient registered for the message's type (or a base of it).</summary>
        protected void NotifyOfMessage(NamedPipesMessage message)
        {
            List<Registration> matching;
            lock (_sync)
            {
                matching = _registrations.Where(r => r.MessageType.IsInstanceOfType(message)).ToList();
            }
            foreach (Registration registration in matching)
            {
                registration.Action(message);
            }
        }

        private sealed class Registration
        {
            public Registration(object recipient, Type messageType, Action<NamedPipesMessage> action)
            {
                Recipient = recipient;
                MessageType = messageType;
                Action = action;
            }

            public object Recipient { get; }

            public Type MessageType { get; }

            public Action<NamedPipesMessage> Action { get; }
        }
    }
}
