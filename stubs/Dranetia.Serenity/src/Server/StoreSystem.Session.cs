// Stand-in for the video server's client SDK (Dranetia.Serenity): a request of one session on its way to the system.
namespace Dranetia.Serenity.Server
{
    using System.Net;
    using Dranetia.Serenity.Exceptions;
    using Dranetia.Serenity.Messages;
    using Dranetia.Serenity.Transport;
    using GalaSoft.MvvmLight.Messaging;

    public partial class StoreSystem
    {
        /// <summary>
        /// The system as each request reaches it. A system that can't be reached fails the request; a session that has
        /// ended (logged out, or its connection removed) is refused with 401 and the SDK tells the client, through the
        /// MVVM Light messenger, that its session with this host expired.
        /// </summary>
        private SerenityStore _store
        {
            get
            {
                _host.Reach();
                if (!SerClientFactory.TryGetSession(SerAuthToken, _host, out _))
                {
                    Messenger.Default.Send(new SerenitySessionExpiredMessage { Host = _host.Address });
                    throw new SerenityException(HttpStatusCode.Unauthorized, SerenityCode.Unauthorized);
                }

                return _host;
            }
        }
    }
}
