using System.Windows.Controls;

using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.FullScreen
{
    /// <summary>
    /// Holds what restoring a maximized cell needs: its view model, its container and the border it
    /// came from.
    /// </summary>
    public class CellMaximizedModel
    {
        public CellViewModelBase MaximizedCellViewModel { get; set; }

        public Border OriginalParent { get; set; }

        public CellContainerView CellContainer { get; set; }
    }
}
