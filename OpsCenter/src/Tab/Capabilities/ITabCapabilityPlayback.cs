/*
 * Declares stepping to the previous or next data source, and a hook with a bool result for a user
 * playback action on a cell.
 */
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Tab.Capabilities
{
    /// <summary>
    /// Provides playback-related operations.
    /// </summary>
    public interface ITabCapabilityPlayback : ITabCapability
    {
        void LoadPreviousDataSource();
        void LoadNextDataSource();

        bool OnPerformingUserPlaybackAction(CellViewModelBase cellViewModelBase, UserPlaybackAction action);
    }
}
