// Stand-in for the video server's client SDK (Dranetia.Serenity): logs in to the in-memory system at an address.
namespace Dranetia.Serenity.Transport
{
    using System.Collections.Concurrent;
    using System.Net;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Exceptions;
    using Dranetia.Serenity.Interfaces.Transport;
    using Dranetia.Serenity.Server;

    /// <summary>
    /// Creates clients of the in-memory systems (<see cref="SerenityStore"/>). No network is used, so the HTTP client
    /// factory the callers hand in is kept but not needed. A login succeeds only for a user the system holds, with
    /// that user's password; anything else is refused as the server refuses it.
    /// </summary>
    public class SerClientFactory : ISerClientFactory
    {
        internal static readonly ConcurrentDictionary<string, SerenityClient> Sessions = new ConcurrentDictionary<string, SerenityClient>();

        private readonly object _httpClientFactory;
        private readonly ISerenitySerializer _serializer;

        public SerClientFactory(object httpClientFactory, ISerenitySerializer serializer)
        {
            _httpClientFactory = httpClientFactory;
            _serializer = serializer;
        }

        public Task<ISerenityClient> CreateClientAsync(string serverAddress, string username, string password, int serverPort, bool serverUseSSL,
            string clientId, object certificateValidator = null, bool autoRefresh = false, string callLocation = null, string[] supportedVersions = null)
        {
            var store = SerenityStore.ForHost(serverAddress);
            store.Reach();
            if (string.IsNullOrEmpty(username) || password == null)
            {
                throw new SerenityException(HttpStatusCode.Unauthorized, SerenityCode.LEGACY_TRANSPORT_MISSING_CREDENTIALS_GIVEN);
            }

            var user = store.CheckCredentials(username, password)
                       ?? throw new SerenityException(HttpStatusCode.Unauthorized, SerenityCode.AuthBadCredentials);

            var client = new SerenityClient(store, user, clientId);
            SerCoreSupportedVersion.SerenityVersion = store.Version;
            Sessions[client.AuthToken] = client;
            SerenityConnectionStore.Add(store.Id, client);
            return Task.FromResult<ISerenityClient>(client);
        }

        public Task<ISerenityClient> CreateClientAsync(string host, string username, string password, string clientId, string callLocation)
        {
            return CreateClientAsync(host, username, password, 0, false, clientId, callLocation: callLocation);
        }

        public Task<ISerenityClient> CreateClientAsync(string hostUri, string authToken, string callLocation)
        {
            if (authToken == null || !Sessions.TryGetValue(authToken, out var client)
                || client.Store != SerenityStore.ForHost(hostUri) || client.IsDisposed)
            {
                throw new SerenityException(HttpStatusCode.Unauthorized, SerenityCode.Unauthorized);
            }

            return Task.FromResult<ISerenityClient>(client);
        }
    }
}
