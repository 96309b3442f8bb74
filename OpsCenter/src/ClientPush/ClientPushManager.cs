using System.Threading.Tasks;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.ClientPush
{
    /// <summary>
    /// ClientPushManager base class.  It provides a common container for the Event publisher and handles instantiation
    /// of SeManagerBase common baseclass
    /// </summary>
    public abstract class ClientPushManager : SeManagerBase
    {
        /// <summary>
        /// Home to the Event Publisher instance.
        /// </summary>
        protected IClientPushEventPublisher EventPublisher { get; }

        /// <summary>
        /// Handles client push events.
        /// </summary>
        public abstract Task<bool> HandleClientPushEvent(ISerEvent evnt);

        /// <summary>
        /// Constructor - handles instantiation/persistence of base class SeManagerBase signature instance
        /// </summary>
        /// <param name="securityManager">Handles prime all access</param>
        /// <param name="eventPublisher">Pushes client push event</param>
        /// <param name="workspaceManager">Handles general workspace access/brokering</param>
        protected ClientPushManager(IClientPushEventPublisher eventPublisher, IWorkspaceManager workspaceManager, ISecurityManager securityManager) : base(securityManager, null)
        {
            // The base class is given the security manager and null, so the managers it needs are
            // kept again here for derived classes to use.
            EventPublisher = eventPublisher;
            WorkspaceManager = workspaceManager;
            SecurityManager = securityManager;
        }

        /// <summary>
        /// Set only in the constructor. Derived handlers use it when handling a push event.
        /// </summary>
        protected IWorkspaceManager WorkspaceManager { get; }

        /// <summary>
        /// Holds the same instance that was passed to the base constructor.
        /// </summary>
        protected ISecurityManager SecurityManager { get; }
    }
}
