// Stand-in for the video server's client SDK (Dranetia.Serenity): the bookmarks and exports across the connected systems.
namespace Dranetia.Serenity.Transport
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Server;

    public partial class SerRepository
    {
        private ISerBookmarks _bookmarks;

        public ISerBookmarks Bookmarks
        {
            get => _bookmarks ?? (_bookmarks = new SerBookmarks(ConnectionStore));
            set => _bookmarks = value;
        }

        /// <summary>Starts the export on the system it names (else the first connected one).</summary>
        public Task<bool> AddExport(ISerNewExport serNewExport)
        {
            var systemId = (serNewExport as SerNewExport)?.SystemId;
            var systems = ConnectionStore.GetConnectedSystems();
            var system = systems.FirstOrDefault(s => s.ID == systemId) ?? systems.FirstOrDefault();
            return system == null ? Task.FromResult(false) : system.AddExport(serNewExport);
        }

        /// <summary>The exports of every connected system, those in the trash or the others.</summary>
        public Task<List<ISerExport>> GetExportsAsync(bool trash = false) =>
            Task.FromResult(ConnectionStore.GetConnectedSystems().OfType<StoreSystem>().SelectMany(s => s.Exports(trash)).ToList());
    }
}
