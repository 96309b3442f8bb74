/*
 * Request kind for joining or leaving a sync playback group.
 */
namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    public enum SwapSyncGroupRequestType
    {
        JoinSyncGroupRequest,
        LeaveSyncGroupRequest
    }
}
