using System;
using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Transport;

namespace Dranetia.Phoenix.UI.Login
{
    /// <summary>
    /// The sites (the client's own <see cref="SystemModel"/> entries handed to the connection store) whose system is
    /// connected now: matched by system id, or by address and port.
    /// </summary>
    public static class ConnectionStoreExtensions
    {
        public static IEnumerable<SystemModel> GetConnectedSites(this ISerenityConnectionStore store)
        {
            var systems = store.GetConnectedSystems();
            return SerenityConnectionStore.SavedConnections.OfType<SystemModel>().Distinct()
                .Where(site => systems.Any(s => s.ID == site.SystemId ||
                                                (string.Equals(new Uri(s.SerBaseURI).Host, site.Address, StringComparison.OrdinalIgnoreCase) && s.SerBasePort == site.Port)))
                .ToList();
        }

        public static void RemoveConnection(this ISerenityConnectionStore store, SystemModel site)
        {
            var system = store.GetConnectedSystems().FirstOrDefault(s => s.ID == site.SystemId ||
                (string.Equals(new Uri(s.SerBaseURI).Host, site.Address, StringComparison.OrdinalIgnoreCase) && s.SerBasePort == site.Port));
            store.RemoveConnection(system?.ID ?? site.SystemId);
        }
    }
}
