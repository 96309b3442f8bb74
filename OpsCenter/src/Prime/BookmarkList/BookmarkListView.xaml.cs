using System.Windows.Input;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Phoenix.UI.View;

namespace Dranetia.Phoenix.UI.Prime.BookmarkList
{
    /// <summary>
    /// The bookmark list of mission control: the filter, the grid of bookmarks (a double-click opens the bookmark's
    /// source at its time in the next free cell; a drag carries it to a cell) and the delete of the selected ones (BookmarkListViewModel, by the
    /// locator's naming convention).
    /// </summary>
    public partial class BookmarkListView : SeViewBase
    {
        public BookmarkListView()
        {
            InitializeComponent();
            DragHelper.AttachDragSource(bookmarkGrid, () => ViewModel);
        }

        public BookmarkListViewModel ViewModel => DataContext as BookmarkListViewModel;

        private void BookmarkGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ViewModel?.BookmarkListPreviewMouseDblClkCommand.Execute(e);
        }
    }
}
