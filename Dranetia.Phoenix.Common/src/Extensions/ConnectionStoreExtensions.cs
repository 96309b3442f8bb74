using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Transport;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>Connecting the sites (<see cref="SystemModel"/>) that a program configures through the connection store.</summary>
    public static class ConnectionStoreExtensions
    {
        /// <summary>Logs in to the site, keeps it in the store and returns its system.</summary>
        public static async Task<ISerSystem> AddConnection(this ISerenityConnectionStore store, SystemModel site, string clientId)
        {
            var client = await new SerClientFactory(null, null).CreateClientAsync(site.Address, site.Username, site.Password, site.Port, site.UseSsl, clientId);
            var system = client.CachedSystem;
            site.SystemId = system?.ID ?? site.SystemId;
            if (!store.GetConnections().Contains(site))
            {
                await store.AddConnection(site);
            }

            return system;
        }
    }
}
