using System.Collections.Generic;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Messages
{
    /// <summary>
    /// Message used to trigger discover via start button
    /// </summary>
    public class InvokeDiscoverMessage : GalaSoft.MvvmLight.Messaging.MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvokeDiscoverMessage" /> class.
        /// </summary>
        /// <param name="isUpnpSelected">if set to <c>true</c> [UPNP is selected].</param>
        /// <param name="isOnvifSelected">if set to <c>true</c> [ONVIF is selected].</param>
        /// <param name="isAddManually"></param>
        /// <param name="ipAddressList"></param>
        public InvokeDiscoverMessage(bool isUpnpSelected, bool isOnvifSelected, bool isAddManually = false, IList<DiscoveryRequestHostModel> ipAddressList = null)
        {
            // The flags are independent, so a receiver may see UPnP, ONVIF and manual entry all
            // requested at once. The setters are private, so these values are fixed once the
            // message is built.
            IsUpnpSelected = isUpnpSelected;
            IsOnvifSelected = isOnvifSelected;
            IsAddManually = isAddManually;
            // The caller's list reference is kept as is. It is null whenever the caller omits it,
            // so receivers must check for null before reading AddressList, even when IsAddManually
            // is true.
            AddressList = ipAddressList;
        }

        /// <summary>
        /// Gets a value indicating whether the addresses were added manually.
        /// </summary>
        public bool IsAddManually
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the address list.
        /// </summary>
        /// <value>
        /// The address list.
        /// </value>
        public IList<DiscoveryRequestHostModel> AddressList
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is upnp selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is upnp selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsUpnpSelected
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is onvif selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is onvif selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsOnvifSelected
        {
            get;
            private set;
        }
    }
}
