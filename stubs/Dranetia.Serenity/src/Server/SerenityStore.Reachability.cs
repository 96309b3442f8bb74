// Stand-in for the video server behind the client SDK (Dranetia.Serenity): whether a client can reach the system.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Net.Http;
    using Dranetia.Serenity.Messages;
    using GalaSoft.MvvmLight.Messaging;

    public partial class SerenityStore
    {
        /// <summary>True while the system is down or cut off from the network: no request of a client reaches it.</summary>
        [field: NonSerialized]
        public bool Offline { get; set; }

        /// <summary>
        /// A request that can't reach the system fails as the SDK's HTTP transport fails, and the SDK tells the
        /// client through the MVVM Light messenger which call failed.
        /// </summary>
        internal void Reach()
        {
            SyncState();
            if (Offline)
            {
                var uri = new Uri("https://" + Address + "/");
                var exception = new HttpRequestException("Unable to connect to the remote server " + uri, new TimeoutException());
                Messenger.Default.Send(new SerenityHttpRequestExceptionMessage { Exception = exception, Uri = uri });
                throw exception;
            }
        }
    }
}
