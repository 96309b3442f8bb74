/*
 * Messenger payload carrying one play parameter across tabs; the optional sync playback manager is
 * passed to MessageBase as the sender, so receivers can tell which manager raised it.
 */
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Playback.Managers;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Tab.Messages
{
    public class MultiTabSyncPlaybackChangeMessage : MessageBase
    {
        public PlayParameter PlayParameter { get; private set; }

        public MultiTabSyncPlaybackChangeMessage(PlayParameter playParameter, SyncPlaybackManager sender = null)
            : base(sender)
        {
            PlayParameter = playParameter;
        }
    }
}
