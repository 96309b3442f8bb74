using System.Linq;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// Factory class for creating <see cref="HoverContentPanelViewModel"/>
    /// </summary>
    public interface IHoverContentPanelViewModelFactory
    {
        /// <summary>
        /// Creates a new <see cref="DataSourceInfoViewModel"/> with the specified configuration and context.
        /// </summary>
        /// <param name="serDataSource">The <see cref="ISerDataSource"/> to load data from.</param>
        /// <param name="autoLoadData">Optional. Whether or not the data should be loaded upon construction</param>
        /// <param name="hideThumbnail">Optional. Whether or not the thumbnail should be hidden</param>
        /// <returns>An instance of a <see cref="DataSourceInfoViewModel"/> with the specified settings.</returns>
        DataSourceInfoViewModel NewDataSourceInfoViewModel(ISerDataSource serDataSource, bool autoLoadData = true, bool hideThumbnail = false);

        /// <summary>
        /// Creates a new <see cref="BookmarkHoverViewModel"/> with the specified configuration and context.
        /// </summary>
        /// <param name="bookmarkModel"> The <see cref="BookmarkModel"/> to load data from.</param>
        /// <returns>An instance of a <see cref="BookmarkHoverViewModel"/> with the specified settings.</returns>
        BookmarkHoverViewModel NewBookmarkHoverViewModel(BookmarkModel bookmarkModel);
    }
}
