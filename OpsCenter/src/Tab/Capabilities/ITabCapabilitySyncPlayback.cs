/*
 * Extends the cell capability with a command that toggles the sync-all playback group, plus a
 * backup of the sync playback state.
 */
namespace Dranetia.Phoenix.UI.Tab.Capabilities
{
    /// <summary>
    /// Provides sync-playback-related opertions.
    /// </summary>
    public interface ITabCapabilitySyncPlayback : ITabCapabilityCells, ITabCapability
    {
        void ExecuteToggleSyncAllPlaybackGroupCommand();
        void BackupSyncPlaybackState();
    }
}
