// Stand-in for the video server's client SDK (Dranetia.Serenity): the saved views of a launch and the destinations
// they go to.
namespace Dranetia.Serenity.Resources.Custom
{
    using System.Collections.Generic;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Custom;

    public class SerViewsToDestinations
    {
        public IList<ISerDestination> DestinationList { get; set; }

        public IList<ISerWorkspace> WorkspaceSourceList { get; set; }

        public IList<ISerTab> TabSourceList { get; set; }
    }
}
