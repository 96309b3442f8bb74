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

        /// <summary>Whether the maximized state is saved with the tab and restored.</summary>
        public bool SaveAndRestore { get; set; }

        /// <summary>Whether the maximized cell is shown full screen.</summary>
        public bool ShowFullScreen { get; set; }

        /// <summary>The maximized cell, kept until <see cref="Cleanup"/> (the tab takes it over first).</summary>
        public CellViewModelBase _maximizedCell;

        /// <summary>Lets go of the cell, its container and the border it came from.</summary>
        public void Cleanup()
        {
            _maximizedCell = null;
            MaximizedCellViewModel = null;
            CellContainer = null;
            OriginalParent = null;
        }
    }
}
