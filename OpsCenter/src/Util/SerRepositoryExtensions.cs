/*
 * Treats a configured system as connected when one of the repository's connected sites has the
 * same server address and the same port; a match on the address alone is not enough.
 */
using System.Linq;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Util
{
    public static class SerRepositoryExtensions
    {
        public static bool IsSystemConnected(this ISerRepository repository, SystemConfigurationModel systemConfigurationModel)
        {
            // Check if the server can be viewed.
            var isConnected = repository.ConnectionStore.GetConnectedSites()
                .FirstOrDefault(s => s.Address == systemConfigurationModel.ServerAddress && s.Port == systemConfigurationModel.ServerPort) != null;
            return isConnected;
        }
    }
}
