/*
 * Declares the cell capability of a tab: a read-only observable list of cell view models, the
 * current grid layout, and drop handlers that target one cell.
 */
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Phoenix.Interfaces.Streaming;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Dranetia.Phoenix.UI.Tab.Capabilities
{
    /// <summary>
    /// Provides cells and commands that operate on them.
    /// </summary>
    public interface ITabCapabilityCells : ITabCapability
    {
        ReadOnlyObservableCollection<CellViewModelBase> CellViewModels { get; }
        ISerCellGridDefinition CurrentLayout { get; }
        void HandleBookmarkListDrop(BookmarkModel bookmark, CellViewModelBase cell);
        /// <summary>
        /// Takes a list of data source start infos dropped from a source list, aimed at the given
        /// target cell.
        /// </summary>
        void HandleSourceListDrop(IList<IDataSourceStartInfo> dataSources, CellViewModelBase cell);
    }
}
