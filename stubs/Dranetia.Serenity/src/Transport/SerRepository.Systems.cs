// Stand-in for the video server's client SDK (Dranetia.Serenity): the connected system behind a client's site entry,
// its session token, and the client-side data the repository drops when the user logs out.
namespace Dranetia.Serenity.Transport
{
    using System;
    using System.Linq;
    using Dranetia.Serenity.Interfaces;

    public partial class SerRepository
    {
        /// <summary>
        /// The connected system of the site entry the client keeps for it (the entry it saved in the connection
        /// store): the system with the entry's SystemId, or at the entry's Address and Port.
        /// </summary>
        public ISerSystem GetSystem(object wrappedSystem)
        {
            string Read(string name) => wrappedSystem?.GetType().GetProperty(name)?.GetValue(wrappedSystem)?.ToString();
            var id = Read("SystemId");
            var address = Read("Address");
            var port = Read("Port");
            return ConnectionStore.GetConnectedSystems().FirstOrDefault(s => (id != null && s.ID == id) ||
                (address != null && string.Equals(Server.SerenityStore.HostOf(s.SerBaseURI), address, StringComparison.OrdinalIgnoreCase) && s.SerBasePort.ToString() == port));
        }

        /// <summary>The session token of this client's login to the system (none when not connected to it).</summary>
        public string GetAuthToken(string systemId) => ConnectionStore.GetConnectedSystems().FirstOrDefault(s => s.ID == systemId)?.SerAuthToken;

        /// <summary>Drops what was read from the systems; the next read asks them again.</summary>
        public void ClearData()
        {
            LastDataSourceRequestResults = null;
            _devices = null;
            _monitors = null;
        }
    }
}
