// Stand-in for the video server's client SDK (Dranetia.Serenity): the user's permissions across the connected systems,
// and the sources of an event.
namespace Dranetia.Serenity.Transport
{
    using System.Linq;
    using Dranetia.Serenity.Interfaces;

    public partial class SerRepository
    {
        public bool HasPlaybackPermission() => ConnectionStore.GetConnectedSystems().Any(s => s.HasPlaybackPermission);

        public System.Threading.Tasks.Task<System.Collections.Generic.IList<ISerDataSource>> GetAllAssociatedDataSources(ISerEvent serEvent) =>
            serEvent.GetAllAssociatedDataSources();
    }
}
