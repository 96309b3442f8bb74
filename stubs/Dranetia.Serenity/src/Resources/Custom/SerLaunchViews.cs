// Stand-in for the video server's client SDK (Dranetia.Serenity): a launch of saved views (tabs and workspaces) to
// destinations, as a client push carries it.
namespace Dranetia.Serenity.Resources.Custom
{
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Custom;

    public class SerLaunchViews
    {
        /// <summary>The client push id of launches (the "client_id" of their events).</summary>
        public static string ClientId { get; } = "SerLaunchViews";

        public SerLaunchViews()
        {
        }

        public SerLaunchViews(IList<ISerTab> tabs, IList<ISerWorkspace> workspaces, IList<ISerDestination> destinations, string originatorsName,
            bool forceAcceptance)
        {
            ViewsToDestinations = new SerViewsToDestinations { TabSourceList = tabs, WorkspaceSourceList = workspaces, DestinationList = destinations };
            OriginatorsName = originatorsName;
            ForceAcceptance = forceAcceptance;
        }

        public SerViewsToDestinations ViewsToDestinations { get; set; }

        public static SerLaunchViews ParseData(string data) => data.DeserializeSerDataObject<SerLaunchViews>();

        public bool ForceAcceptance { get; set; }

        public string OriginatorsName { get; set; }
    }
}
