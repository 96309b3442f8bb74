namespace Dranetia.Phoenix.UI.ViewModel
{
    using System;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using System.Windows;
  
    using Dranetia.Phoenix.Common.Model;
    using Dranetia.Phoenix.DataTypes.Video;
    using Dranetia.Phoenix.UI.Cell;
    using Dranetia.Phoenix.UI.FullScreen;
    using Dranetia.Phoenix.UI.Prime.SourceList;
    using Dranetia.Phoenix.UI.Tab;
    using Dranetia.Phoenix.UI.Tab.TabMode;
    using Dranetia.Serenity.Interfaces.Custom;

    /// <summary>
    /// A cell's interface to its parent
    /// </summary>
    public interface ICellParentTabViewModel
    {
        /// <summary>
        /// Identity used to map full-screen cells back to this tab.
        /// </summary>
        Guid TabViewModelId { get; }

        /// <summary>
        /// The saved definition of this tab.
        /// </summary>
        ITabDefinitionModel TabDefinition { get; }

        /// <summary>
        /// False when the user may not change the cells of this tab.
        /// </summary>
        bool UserCanChangeCells { get; }

        /// <summary>
        /// The cell grid layout in use.
        /// </summary>
        ISerCellGridDefinition CurrentLayout { get; }

        /// <summary>
        /// Read-only view of the cells; use ReplaceCellAtIndex to change them.
        /// </summary>
        ReadOnlyObservableCollection<CellViewModelBase> CellViewModels { get; }

        /// <summary>
        /// Information about the maximized cell; set to change which cell is maximized.
        /// </summary>
        CellMaximizedModel CellMaximizedInfo { get; set; }

        /// <summary>
        /// True if this tab can accept the dragged object.
        /// </summary>
        bool CanDrop(IDataObject dragObject);

        /// <summary>
        /// Applies a drop; returns true if it was handled.
        /// </summary>
        bool Drop(IDataObject dragObject);

        /// <summary>
        /// Layout position of the given cell.
        /// </summary>
        int LayoutIndexOfCell(ISerCell cellInfo);

        /// <summary>
        /// Video quality used by the tab's cells.
        /// </summary>
        VideoQuality VideoQuality { get; }

        /// <summary>
        /// Aspect ratio mode used by the tab's cells.
        /// </summary>
        VideoAspectRatioMode VideoAspectRatio { get; }

        /// <summary>
        /// View model for the tab's current mode.
        /// </summary>
        TabModeViewModel TabModeViewModel { get; }

        /// <summary>
        /// Replaces the cell view model at the specified index
        /// </summary>
        /// <param name="replacementCell">The new cell view model to be placed in the cell container view model wrapper at index</param>
        /// <param name="index">The index of the cell to be replaced</param>
        void ReplaceCellAtIndex(CellViewModelBase replacementCell, int index);

        /// <summary>
        /// Notifies other viewers that this collaborative tab has changed.
        /// </summary>
        void ProcessSendCollabTabNotification();

        /// <summary>
        /// Loads video using the given parameters.
        /// </summary>
        Task LoadVideo(LoadVideoParameter parameter);
        
        /// <summary>
        /// True when the grid is drawn with no gaps between cells.
        /// </summary>
        bool CollapseSpaceBetweenCells { get; }
    }
}
