using System;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.PluginHost.Helpers
{
    /// <summary>
    /// Contains functionality related to plugin interactions with the map control.
    /// </summary>
    public class MapHelper : IMapHelper
    {
        private readonly IWorkspaceManager _workspaceManager;
        private readonly ISecurityManager _securityManager;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="workspaceManager">Used to find maps in the system.</param>
        /// <param name="securityManager">Gives access to the repository.</param>
        public MapHelper(IWorkspaceManager workspaceManager, ISecurityManager securityManager)
        {
            if (workspaceManager == null)
            {
                throw new ArgumentNullException("Workspace Manager can not be null.");
            }

            if (securityManager == null)
            {
                throw new ArgumentNullException("Security Manager can not be null.");
            }

            _workspaceManager = workspaceManager;
            _securityManager = securityManager;
        }

        /// <summary>
        /// Centers all visible and active maps in the application.
        /// </summary>
        /// <param name="evnt">The event associated with the camera to center on.</param>
        public async Task CenterCameraOnMap(ISerEvent evnt)
        {
            // Does nothing unless the repository has data source results from an earlier request.
            var repository = _securityManager.Repository;

            var requestResults = repository.LastDataSourceRequestResults;

            if (requestResults == null || !requestResults.Any())
            {
                return;
            }

            // Data sources are looked up only after the cached-results check passes.
            var dataSources = await repository.GetAllAssociatedDataSources(evnt);

            if (dataSources == null || !dataSources.Any())
            {
                return;
            }

            // Uses only the first associated data source, even when an event has several cameras.
            var dataSource = dataSources.First();

            // Sends the message to every Messenger subscriber. Each open map decides for itself
            // whether to center on the camera.
            Messenger.Default.Send(
                new CenterCameraOnMapMessage(dataSource.ID, dataSource.Number.ToString()));
        }
    }
}
