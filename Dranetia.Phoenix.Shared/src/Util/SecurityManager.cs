using System.Security.Cryptography.X509Certificates;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.Shared.Util
{
    /// <summary>
    /// Holds the operator's session. Login sets the system and user (and the certificate the
    /// server showed); log-off clears them. One instance is registered for the whole program.
    /// </summary>
    public class SecurityManager : ISecurityManager
    {
        private readonly object _lock = new object();
        private ISerSystem _serSystem;
        private ISerUser _serUser;
        private X509Certificate _serverCertificate;

        /// <summary>A session without a repository, as the plug-ins' server wrapper keeps one.</summary>
        public SecurityManager()
        {
        }

        public SecurityManager(ISerRepository repository)
        {
            Repository = repository;
        }

        public ISerRepository Repository { get; }

        public ISerSystem SerSystem
        {
            get { lock (_lock) { return _serSystem; } }
            set { lock (_lock) { _serSystem = value; } }
        }

        public ISerUser SerUser
        {
            get { lock (_lock) { return _serUser; } }
            set { lock (_lock) { _serUser = value; } }
        }

        public X509Certificate ServerCertificate
        {
            get { lock (_lock) { return _serverCertificate; } }
            set { lock (_lock) { _serverCertificate = value; } }
        }
    }
}
