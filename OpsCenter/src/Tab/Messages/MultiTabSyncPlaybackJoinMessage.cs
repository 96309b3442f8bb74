/*
 * Messenger message whose public Handled flag receivers can set so the sender can read it back.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Tab.Messages
{
    public class MultiTabSyncPlaybackJoinMessage : MessageBase
    {
        public MultiTabSyncPlaybackJoinMessage(object sender)
            : base(sender)
        { }

        public bool Handled { get; set; }
    }
}
