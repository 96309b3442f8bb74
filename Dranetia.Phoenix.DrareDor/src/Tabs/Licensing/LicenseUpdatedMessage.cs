using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.DrareDor.Tabs.Licensing
{
    /// <summary>
    /// Has no payload; receiving it is the signal to fetch licence details again.
    /// </summary>
    public class LicenseUpdatedMessage : MessageBase
    {
        /// <summary>
        /// Send this empty message when a re-fetch of license details is required
        /// </summary>
    }
}
