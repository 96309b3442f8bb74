using System.Windows.Controls;
using System.Windows.Input;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Phoenix.UI.View;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    /// <summary>
    /// The camera/source list of mission control: the filter and the grid of sources, whose double-click opens the
    /// source in the next free cell, a drag carries the selected sources to a cell, and whose selection the view model follows (SourceListViewModel, by the locator's
    /// naming convention).
    /// </summary>
    public partial class SourceListView : SeViewBase
    {
        public SourceListView()
        {
            InitializeComponent();
            DragHelper.AttachDragSource(sourceGrid, () => ViewModel);
        }

        public SourceListViewModel ViewModel => DataContext as SourceListViewModel;

        private void SourceGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ViewModel?.SourceListPreviewMouseDblClkCommand.Execute(e);
        }

        private void SourceGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel?.SourceListSelectionChangedCommand.Execute(e);
        }
    }
}
