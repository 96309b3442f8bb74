using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.Shared.Util
{
    /// <summary>
    /// Whether a login to one server should warn about an untrusted certificate, and whether it already did.
    /// </summary>
    public class CertificateCheck
    {
        public CertificateCheck(bool shouldWarn)
        {
            ShouldWarn = shouldWarn;
        }

        public bool ShouldWarn { get; set; }

        public bool HasWarned { get; set; }

        public SystemModel SystemModel { get; set; }

        /// <summary>The user's answer to the warning (true, go on, until the user refuses).</summary>
        public bool Result { get; set; } = true;
    }

    /// <summary>
    /// The login service's certificate handling: it validates the servers' TLS certificates, keeps the trusted
    /// one, and for a server whose certificate is not trusted asks the user once (when that server's settings
    /// ask for the warning) whether to go on.
    /// </summary>
    public abstract class UserLoginServiceBase : Dranetia.Phoenix.Common.ViewModel.SeObservableObject
    {
        protected UserLoginServiceBase()
        {
            ServicePointManager.ServerCertificateValidationCallback += ValidateServerCertificate;
        }

        /// <summary>A service that shows its prompts through the dispatcher and the window manager.</summary>
        protected UserLoginServiceBase(Dranetia.Phoenix.Common.Threading.IDispatcher dispatcher,
            Dranetia.Phoenix.Common.Windows.ICommonGlobalWindowManager commonGlobalWindowManager)
            : this()
        {
            Dispatcher = dispatcher;
            CommonGlobalWindowManager = commonGlobalWindowManager;
        }

        protected Dranetia.Phoenix.Common.Threading.IDispatcher Dispatcher { get; }

        protected Dranetia.Phoenix.Common.Windows.ICommonGlobalWindowManager CommonGlobalWindowManager { get; }

        /// <summary>The checks by server address (host or host:port).</summary>
        protected ConcurrentDictionary<string, CertificateCheck> SystemsCertificateCheck { get; } =
            new ConcurrentDictionary<string, CertificateCheck>(StringComparer.OrdinalIgnoreCase);

        public void AddOrUpdateCertificateCheck(SystemModel system, string serverAddress, bool warnOnInsecureCertificate)
        {
            if (string.IsNullOrEmpty(serverAddress))
            {
                return;
            }

            SystemsCertificateCheck[serverAddress] = new CertificateCheck(warnOnInsecureCertificate) { SystemModel = system };
        }

        /// <summary>Drops the check of one server, or of all when no address is given.</summary>
        public void RemoveCertificateCheck(string serverAddress = null)
        {
            if (serverAddress == null)
            {
                SystemsCertificateCheck.Clear();
            }
            else
            {
                SystemsCertificateCheck.TryRemove(serverAddress, out _);
            }
        }

        /// <summary>Keeps the certificate of a server whose certificate was trusted.</summary>
        public virtual void CacheServerCertificate(X509Certificate certificate)
        {
        }

        /// <summary>Asks whether to connect to a server whose certificate is not trusted.</summary>
        protected abstract bool CanProceedInsecureConnection(string serverAddress);

        protected bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None)
            {
                CacheServerCertificate(certificate);
                return true;
            }

            var uri = (sender as HttpWebRequest)?.RequestUri ?? (sender as WebRequest)?.RequestUri;
            var check = FindCheck(uri);
            if (check == null)
            {
                // Servers that no system names (the local toolbox and others) are not this service's concern.
                return true;
            }

            if (!check.Value.Value.ShouldWarn || check.Value.Value.HasWarned)
            {
                return true;
            }

            check.Value.Value.HasWarned = true;
            return check.Value.Value.Result = CanProceedInsecureConnection(check.Value.Key);
        }

        /// <summary>The user's answer to the last warning about this server; true when none was refused.</summary>
        protected bool CheckInsecureWarningResult(string serverAddress)
        {
            return serverAddress == null || !SystemsCertificateCheck.TryGetValue(serverAddress, out var check) || check.Result;
        }

        /// <summary>Forgets the answer about this server, so that its next insecure connection warns again.</summary>
        protected void Refresh(string serverAddress)
        {
            if (serverAddress != null && SystemsCertificateCheck.TryGetValue(serverAddress, out var check))
            {
                check.HasWarned = false;
                check.Result = true;
            }
        }

        private System.Collections.Generic.KeyValuePair<string, CertificateCheck>? FindCheck(Uri uri)
        {
            if (uri == null)
            {
                return null;
            }

            foreach (var key in new[] { uri.Authority, uri.Host, uri.Host + ":" + uri.Port })
            {
                if (SystemsCertificateCheck.TryGetValue(key, out var check))
                {
                    return new System.Collections.Generic.KeyValuePair<string, CertificateCheck>(key, check);
                }
            }

            return null;
        }
    }
}
