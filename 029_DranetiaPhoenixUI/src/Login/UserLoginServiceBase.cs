using System.Security.Cryptography.X509Certificates;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Windows;

namespace Dranetia.Phoenix.UI.Login
{
    /// <summary>
    /// The base of the user log-in services: the dispatcher and window manager they show their prompts through, and
    /// the certificate checks of a connection.
    /// </summary>
    public abstract class UserLoginServiceBase : SeObservableObject
    {
        protected UserLoginServiceBase(IDispatcher dispatcher, ICommonGlobalWindowManager commonGlobalWindowManager)
        {
            Dispatcher = dispatcher;
            CommonGlobalWindowManager = commonGlobalWindowManager;
        }

        protected IDispatcher Dispatcher { get; }

        protected ICommonGlobalWindowManager CommonGlobalWindowManager { get; }

        /// <summary>Whether the user accepts a connection to the server whose certificate can't be trusted.</summary>
        protected abstract bool CanProceedInsecureConnection(string serverAddress);

        /// <summary>Keeps the server's certificate that the user accepted.</summary>
        public abstract void CacheServerCertificate(X509Certificate certificate);
    }
}
