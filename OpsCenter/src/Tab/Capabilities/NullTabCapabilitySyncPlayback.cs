/*
 * Stands in for sync playback on tabs that lack it. It also implements ITabCapabilityCells the
 * same way as NullTabCapabilityCells: a null cell list and layout, and drop handlers that ignore
 * their input.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab.Capabilities
{
    /// <summary>
    /// Null synchronized playback implementation that is always unsupported.
    /// </summary>
    public class NullTabCapabilitySyncPlayback : NullTabCapability, ITabCapabilitySyncPlayback, ITabCapabilityCells
    {
        public ReadOnlyObservableCollection<CellViewModelBase> CellViewModels => null;
        public ISerCellGridDefinition CurrentLayout => null;

        /// <summary>
        /// Backing up state and toggling sync groups both have no effect.
        /// </summary>
        public void BackupSyncPlaybackState(){ }
        public void ExecuteToggleSyncAllPlaybackGroupCommand(){ }

        public void HandleSourceListDrop(IList<IDataSourceStartInfo> dataSources, CellViewModelBase cell)
        {
        }

        public void HandleBookmarkListDrop(BookmarkModel bookmark, CellViewModelBase cell)
        {
        }
    }
}
