/*
 * Base for managers that follow user login and logoff through a messenger. While a user is logged
 * in, they also receive grouped system-connection-change messages. The constructor registers the
 * login and logoff handlers on the given messenger, or on the default one. Login registers
 * SystemConnectionsChanged with a static aggregator, and logoff unregisters it. Subclasses
 * override SystemConnectionsChanged to react to a batch. Repository is read through the security
 * manager.
 */
using System;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Login.Messages;
using Dranetia.Phoenix.Common.Util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.ViewModel
{
    public abstract class SeManagerBase : SeObservableObject
    {
        // common fields
        private readonly ISecurityManager _securityManager;
        protected readonly IMessenger messengerInstance;
        /// <summary>
        /// Static, so every manager shares one aggregator. It is built on Messenger.Default even
        /// when a different messenger was injected, and it takes a one-second span. Its handler
        /// receives a list, so messages arrive grouped.
        /// </summary>
        private static readonly MessageAggregator<SystemConnectionChangedMessage> MESSAGE_AGGREGATOR =
            new MessageAggregator<SystemConnectionChangedMessage>(Messenger.Default, TimeSpan.FromSeconds(1));

        protected SeManagerBase(ISecurityManager securityManager, IMessenger messenger = null)
        {
            _securityManager = securityManager;

            // A null messenger falls back to the default messenger, so callers may leave the
            // parameter out.
            if (messenger == null)
                messenger = Messenger.Default;

            messengerInstance = messenger;
            // This instance is the recipient for both registrations, tying the login and logoff
            // handlers to this manager.
            messengerInstance.Register<UserLoginMessage>(this, OnUserLoggedIn);
            messengerInstance.Register<UserLogoffMessage>(this, OnUserLoggedOff);
        }

        protected virtual void OnUserLoggedIn(UserLoginMessage msg)
        {
            MESSAGE_AGGREGATOR.Register(this, SystemConnectionsChanged);
        }

        protected virtual void OnUserLoggedOff(UserLogoffMessage msg)
        {
            MESSAGE_AGGREGATOR.Unregister(this);
        }

        /// <summary>
        /// The default handler does nothing and returns an already completed task.
        /// </summary>
        protected virtual Task SystemConnectionsChanged(IList<SystemConnectionChangedMessage> msgs)
        {
            return Task.CompletedTask;
        }

        public virtual ISerRepository Repository
        {
            // Read from the security manager on each access, so it follows whatever repository
            // that manager currently holds.
            get { return _securityManager.Repository; }
        }
       

        /// <summary>The messenger this manager registered with (the default one unless another was given).</summary>
        protected Messenger Messenger => messengerInstance as Messenger ?? (Messenger)Messenger.Default;
    }
}
