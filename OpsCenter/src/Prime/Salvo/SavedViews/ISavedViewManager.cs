/*
 * Client-push manager contract for launching saved tabs and workspaces to destinations and
 * handling push acknowledgement events.
 */
using Dranetia.Phoenix.UI.ClientPush;
using Dranetia.Phoenix.UI.Prime.Salvo.SavedViewLauncher;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Prime.Salvo.SavedViews
{

    public interface ISavedViewManager : IClientPushManager
    {
        /// <summary>
        /// The result maps string keys to Guids, and statusAcceptor receives reply statuses
        /// identified by Guid reply IDs.
        /// </summary>
        Task<Dictionary<string, System.Guid>> LaunchViews(
            IList<ISerTab> tabs,
            IList<ISerWorkspace> workspaces,
            IList<ISerDestination> destinations,
            bool forceAcceptance,
            IHandlesLaunchReplyStatus statusAcceptor);

        bool HandleClientPushAckEvent(ISerEvent evnt);

        /// <summary>
        /// Settable, so the permission can be updated after construction.
        /// </summary>
        bool HasLaunchRemoteViewsPermissions { get; set; }
    }
}
