/*
 * Messenger payload carrying whether sync playback is active, read-only once constructed.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Tab.Messages
{
    public class SyncPlaybackChangeMessage : MessageBase
    {
        public bool IsSyncPlaybackActive { get; private set; }

        public SyncPlaybackChangeMessage(bool active)
        {
            IsSyncPlaybackActive = active;
        }
    }
}
