using System.Threading.Tasks;
using Dranetia.Serenity.Exceptions;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Transport;

namespace Dranetia.Phoenix.Shared.PublicWrappers
{
    /// <summary>
    /// Lets a plug-in (or a tool) use the video system the client is logged in to, from the
    /// system's address and the client's auth token.
    /// </summary>
    public class SerenityAccessWrapper
    {
        private readonly ISerClientFactory _clientFactory;

        /// <summary>
        /// With the SDK's own client factory; it is given no HTTP client factory (the common
        /// library's HttpClientFactory belongs here once that library has it).
        /// </summary>
        public SerenityAccessWrapper()
            : this(new SerClientFactory(null, new SerenitySerializer()))
        {
        }

        public SerenityAccessWrapper(ISerClientFactory clientFactory)
        {
            _clientFactory = clientFactory;
        }

        public ISecurityManager SecurityManager { get; } = new SecurityManager();

        public bool IsAuthenticated => SecurityManager.SerSystem != null;

        /// <summary>
        /// Opens a session on the system at <paramref name="baseUri"/> with the token; on success
        /// the security manager holds the system and its user, on failure both are cleared.
        /// </summary>
        public async Task<bool> Authenticate(string baseUri, string authToken)
        {
            SecurityManager.SerSystem = null;
            SecurityManager.SerUser = null;
            if (string.IsNullOrWhiteSpace(baseUri) || string.IsNullOrWhiteSpace(authToken))
            {
                return false;
            }

            try
            {
                var client = await _clientFactory.CreateClientAsync(baseUri, authToken, nameof(SerenityAccessWrapper)).ConfigureAwait(false);
                var system = client == null ? null : await client.GetSystemAsync(true).ConfigureAwait(false);
                if (system == null)
                {
                    return false;
                }

                SecurityManager.SerUser = await system.GetUserAsync().ConfigureAwait(false);
                SecurityManager.SerSystem = system;
                return true;
            }
            catch (SerenityException)
            {
                // A refused token or an unreachable system: no session.
                SecurityManager.SerUser = null;
                return false;
            }
        }
    }
}
