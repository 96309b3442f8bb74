/*
 * Creates the connection to the system lazily and shares it, using the credentials held by the
 * auth model. Callers go through Get, which first checks that the shared system has a non-blank
 * auth token and then returns that same system. If creation fails before a system is obtained, the
 * lazy task is replaced so the next call starts a new attempt. On success, the connection details
 * are also stored in the repository. Separately, the constructor starts a poll that completes a
 * task once the auth model is populated. Dispose stops that poll and disposes the system task if
 * it was ever started.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Transport;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;
using VxMap.API.Models.DataSource;
using VxMap.VxAPI.Extensions;

namespace VxMap.VxAPI.Models
{
    internal class SystemModel : IDisposable
    {
        /// <summary>
        /// The poll checks every 50 ms and gives up after 30 s, which is at most 600 checks.
        /// </summary>
        private static readonly TimeSpan AUTH_READY_POLL_INTERVAL = TimeSpan.FromMilliseconds(50);
        private static readonly TimeSpan AUTH_READY_TIMEOUT = TimeSpan.FromSeconds(30);

        private readonly AuthModel _authModel;
        private readonly ISerClientFactory _serClientFactory;
        private readonly ISerRepository _serRepository;
        private readonly Common.Logging.ILogger _logger;
        private readonly System.Threading.Tasks.TaskCompletionSource<System.Reactive.Unit> _authModelReady;
        private readonly IDisposable _authModelReadyWaiter;
        private Lazy<Task<ISerSystem>> _system;

        public SystemModel(AuthModel authModel, ISerClientFactory serClientFactory, ISerRepository serRepository, Common.Logging.ILogger logger)
        {
            _logger = logger;
            _authModel = authModel;
            _serClientFactory = serClientFactory;
            _serRepository = serRepository;
            // Only builds the lazy wrapper. No connection is attempted until the first read of
            // Value.
            _system = CreateNewSystem();

            _authModelReady = new System.Threading.Tasks.TaskCompletionSource<System.Reactive.Unit>();

            // Reads IsPopulated on each tick. FirstAsync completes on the first true value.
            // Timeout turns 30 s without a true value into an error, which is only logged.
            // TrySetResult leaves any later completion harmless.
            _authModelReadyWaiter = Observable
                .Interval(AUTH_READY_POLL_INTERVAL)
                .Select(_ => authModel.IsPopulated)
                .FirstAsync(p => p)
                .Select(_ => System.Reactive.Unit.Default)
                .Timeout(AUTH_READY_TIMEOUT)
                .Subscribe(p => _authModelReady.TrySetResult(p), e => logger.Log("Authentication error. Likely a timeout waiting for initial auth.", e));
        }

        public async Task<ISerSystem> Get()
        {
            if (!await EnsureAuthKey())
                throw new Exception("Could not validate VxSdk auth key.");

            // The lazy task is shared, so every call sees the same result until a failed
            // connection is replaced by a fresh attempt.
            return await _system.Value;
        }

        /// <summary>
        /// Updates IsAuthenticated from whether the token is blank, so a connected system with no
        /// token is marked unauthenticated.
        /// </summary>
        internal async Task<bool> EnsureAuthKey()
        {
            // If the system could not be created the task throws the original error.
            var system = await _system.Value;
            var result = !string.IsNullOrWhiteSpace(system.SerAuthToken);
            _authModel.IsAuthenticated = result;
            return result;
        }

        Lazy<Task<ISerSystem>> CreateNewSystem()
        {
            return new Lazy<Task<ISerSystem>>(async () =>
            {
                ISerSystem system = null;
                try
                {
                    var host = _authModel.HostBase.Host;

                    ISerenityClient client = null;
                    // A stored auth token is preferred over user name and password. The token path
                    // passes the absolute URI, while the password path passes only the host name.
                    if (_authModel.AuthToken.Length > 0)
                    {
                        client = await _serClientFactory.CreateClientAsync(_authModel.HostBase.AbsoluteUri, _authModel.GetInsecureAuthToken(), "CreateNewSystem");
                    }
                    else if (!string.IsNullOrWhiteSpace(_authModel.UserName) && _authModel.Password.Length > 0)
                    {
                        client = await _serClientFactory.CreateClientAsync(host, _authModel.UserName, _authModel.GetInsecurePassword(), "VxMaps", "CreateNewSystem");
                    }
                    else
                    {
                        // This is thrown inside the try, so it takes the path where system is
                        // still null: the lazy is replaced and the exception is rethrown.
                        throw new InvalidOperationException("Must set the username/password or authtoken");
                    }

                    // From here on system is non-null, so a later failure such as AddConnection
                    // throwing is only traced, and the system is still returned.
                    system = await client.GetSystemAsync(false);
                    _authModel.IsAuthenticated = true;

                    var systemModel = new Dranetia.Phoenix.Common.Model.SystemModel
                    {
                        Address = _authModel.HostBase.Host,
                        Name = "VxMapsConnection",
                        Username = _authModel.UserName ?? "",
                        Password = _authModel.GetInsecurePassword() ?? "",
                        Port = _authModel.HostBase.Port,
                        UseSsl = (_authModel.HostBase.Scheme == "https"),
                        ConnectAutomatically = true,
                        WarnOnInsecureCertificate = false,
                        AuthToken = _authModel.GetInsecureAuthToken()
                    };
                    await _serRepository.ConnectionStore.AddConnection(systemModel);
                }
                catch(Exception ex)
                {
                    // A failure before the system is fetched is rethrown and the next call tries
                    // again; a later failure is only traced.
                    System.Diagnostics.Trace.WriteLine("Exception getting system " + ex.Message);
                    if (system == null)
                    {
                        // Callers already awaiting this task still see the exception. Only calls
                        // made after the replacement start a fresh attempt.
                        _system = CreateNewSystem();
                        throw;
                    }
                }

                return system;
            });
        }

        public void Dispose()
        {
            _authModelReadyWaiter.Dispose();

            // Checking IsValueCreated first avoids starting a connection just to dispose it.
            if (_system.IsValueCreated)
                _system.Value.Dispose();
        }
    }
}
