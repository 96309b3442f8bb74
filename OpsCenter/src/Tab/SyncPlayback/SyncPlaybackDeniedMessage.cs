/*
 * Carries no data; its type alone signals a denied sync-playback selection.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    public class SyncPlaybackDeniedMessage : MessageBase
    {
        public SyncPlaybackDeniedMessage() { }
    }
}
