// Stand-in for the video server's client SDK (Dranetia.Serenity): a logged-in session with one system.
namespace Dranetia.Serenity.Transport
{
    using System;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Transport;
    using Dranetia.Serenity.Server;

    public class SerenityClient : ISerenityClient
    {
        private readonly StoreSystem _system;

        internal SerenityClient(SerenityStore store, StoreUser user, string clientId, string authToken)
        {
            Store = store;
            ClientId = clientId;
            AuthToken = authToken;
            _system = new StoreSystem(store, user) { SerAuthToken = AuthToken };
        }

        public string AuthToken { get; }

        public string ClientId { get; }

        public ISerSystem CachedSystem => IsDisposed ? null : _system;

        public string Version => Store.Version?.ToString();

        internal SerenityStore Store { get; }

        internal bool IsDisposed { get; private set; }

        public Task<ISerSystem> GetSystemAsync(bool forceRefresh = false) => Task.FromResult(CachedSystem);

        public Task<ISerVersions> GetVersionsAsync(bool forceRefresh = false) => Task.FromResult<ISerVersions>(new SerVersions(Store));

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
