// Stand-in for the video server's client SDK (Dranetia.Serenity): logs in to the in-memory system at an address.
namespace Dranetia.Serenity.Transport
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Net.Security;
    using System.Security.Authentication;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Exceptions;
    using Dranetia.Serenity.Interfaces.Transport;
    using Dranetia.Serenity.Server;

    /// <summary>
    /// Creates clients of the in-memory systems (<see cref="SerenityStore"/>). No network is used, so the HTTP client
    /// factory the callers hand in is kept but not needed. A login succeeds only for a user the system holds, with
    /// that user's password; anything else is refused as the server refuses it. A session token names its user and
    /// is signed with the system's key, so the same system in another process of the run accepts it too.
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
            if (serverUseSSL && (store.UntrustedCertificate || store.Certificate != null))
            {
                ValidateCertificate(store, serverPort, certificateValidator);
            }

            if (string.IsNullOrEmpty(username) || password == null)
            {
                throw new SerenityException(HttpStatusCode.Unauthorized, SerenityCode.LEGACY_TRANSPORT_MISSING_CREDENTIALS_GIVEN);
            }

            var user = store.CheckCredentials(username, password)
                       ?? throw new SerenityException(HttpStatusCode.Unauthorized, SerenityCode.AuthBadCredentials);
            if (user.PasswordExpiration <= DateTime.UtcNow)
            {
                // Refused until the password is changed, which the error offers (with the current password).
                var expired = new SerenityException(HttpStatusCode.Forbidden, SerenityCode.WrongCredentials, "The password has expired.");
                expired.SerenityError.CanChangePassword = true;
                expired.SerenityError.PasswordChanger = (name, current, newPassword) =>
                    (store.CheckCredentials(name, current) ?? throw new SerenityException(HttpStatusCode.Forbidden, SerenityCode.WrongCredentials))
                    .ChangePassword(current, newPassword);
                throw expired;
            }

            var client = Open(store, user, clientId, Token(store, user.Name, Guid.NewGuid().ToString("N")), serverPort, serverUseSSL);
            SerCoreSupportedVersion.SerenityVersion = store.Version;
            SerenityConnectionStore.Add(store.Id, client);
            return Task.FromResult<ISerenityClient>(client);
        }

        public Task<ISerenityClient> CreateClientAsync(string host, string username, string password, string clientId, string callLocation)
        {
            return CreateClientAsync(host, username, password, 0, false, clientId, callLocation: callLocation);
        }

        public Task<ISerenityClient> CreateClientAsync(string hostUri, string authToken, string callLocation)
        {
            if (!TryGetSession(authToken, SerenityStore.ForHost(hostUri), out var client))
            {
                throw new SerenityException(HttpStatusCode.Unauthorized, SerenityCode.Unauthorized);
            }

            SerCoreSupportedVersion.SerenityVersion = client.Store.Version;
            SerenityConnectionStore.Add(client.Store.Id, client);
            return Task.FromResult<ISerenityClient>(client);
        }

        /// <summary>
        /// The live session of this token on the system (any system when none is given): one this process opened, or
        /// one that another process of the run opened, whose token the system's signature proves.
        /// </summary>
        internal static bool TryGetSession(string authToken, SerenityStore store, out SerenityClient client)
        {
            client = null;
            if (authToken == null)
            {
                return false;
            }

            if (!Sessions.TryGetValue(authToken, out client))
            {
                var parts = authToken.Split('.');
                var uri = store?.HttpBase;
                var user = parts.Length == 3 && store != null ? store.Users().FirstOrDefault(u => u.Name == FromHex(parts[0])) : null;
                client = user != null && Token(store, user.Name, parts[1]) == authToken
                    ? Open(store, user, null, authToken, uri?.Port ?? 0, uri?.Scheme == Uri.UriSchemeHttps)
                    : null;
            }

            return client != null && !client.IsDisposed && (store == null || client.Store == store);
        }

        private static SerenityClient Open(SerenityStore store, StoreUser user, string clientId, string token, int port, bool ssl)
        {
            var client = new SerenityClient(store, user, clientId, token);
            var system = (StoreSystem)client.CachedSystem;
            system.SerBasePort = port;
            system.SerBaseSSL = ssl;
            return Sessions.GetOrAdd(token, client);
        }

        /// <summary>The user's name, a nonce and the HMAC of both (and the system's id) under the system's key.</summary>
        private static string Token(SerenityStore store, string userName, string nonce)
        {
            var name = BitConverter.ToString(Encoding.UTF8.GetBytes(userName)).Replace("-", string.Empty);
            using (var hmac = new HMACSHA256(store.TokenKey))
            {
                var mac = hmac.ComputeHash(Encoding.UTF8.GetBytes(store.Id + "|" + userName + "|" + nonce));
                return name + "." + nonce + "." + BitConverter.ToString(mac).Replace("-", string.Empty);
            }
        }

        private static string FromHex(string hex)
        {
            try
            {
                return Encoding.UTF8.GetString(Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray());
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// The TLS handshake hands the system's certificate (the installed one, when it holds one) to the caller's
        /// validator (else to the process's ServicePointManager callback); one clients don't trust comes with a chain
        /// error and fails when none says yes.
        /// </summary>
        private static void ValidateCertificate(SerenityStore store, int port, object certificateValidator)
        {
            var request = WebRequest.Create(new Uri($"https://{store.Address}:{port}/"));
            var validator = certificateValidator as RemoteCertificateValidationCallback ?? ServicePointManager.ServerCertificateValidationCallback;
            var certificate = store.Certificate == null ? new X509Certificate() : new X509Certificate2(store.Certificate, store.CertificatePassword);
            var errors = store.UntrustedCertificate ? SslPolicyErrors.RemoteCertificateChainErrors : SslPolicyErrors.None;
            if (validator == null ? errors != SslPolicyErrors.None : !validator(request, certificate, null, errors))
            {
                throw new HttpRequestException("An error occurred while sending the request.",
                    new WebException("Could not establish trust relationship for the SSL/TLS secure channel.",
                        new AuthenticationException("The remote certificate is invalid according to the validation procedure."),
                        WebExceptionStatus.TrustFailure, null));
            }
        }
    }
}
