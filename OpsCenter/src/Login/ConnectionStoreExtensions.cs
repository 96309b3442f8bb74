using System;
using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;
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
                .Where(site => systems.Any(s => IsSystemOf(s, site)))
                .ToList();
        }

        public static void RemoveConnection(this ISerenityConnectionStore store, SystemModel site)
        {
            var system = store.GetConnectedSystems().FirstOrDefault(s => IsSystemOf(s, site));
            store.RemoveConnection(system?.ID ?? site.SystemId);
        }

        /// <summary>The site's system: by id, or by address (the host of the system's base URI) and port.</summary>
        private static bool IsSystemOf(ISerSystem system, SystemModel site) =>
            system.ID == site.SystemId ||
            (string.Equals(new Uri(system.SerBaseURI).Host, site.Address, StringComparison.OrdinalIgnoreCase) && system.SerBasePort == site.Port);
    }
}
