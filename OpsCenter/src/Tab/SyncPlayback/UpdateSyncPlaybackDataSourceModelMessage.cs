/*
 * Data-free messenger message; its type alone is the whole signal.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    public class UpdateSyncPlaybackDataSourceModelMessage : MessageBase
    {
        public UpdateSyncPlaybackDataSourceModelMessage() { }
    }
}
