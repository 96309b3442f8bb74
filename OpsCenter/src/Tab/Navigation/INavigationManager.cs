using System.ComponentModel;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Tab.Navigation
{
    /// <summary>
    /// Raises PropertyChanged when the selected cell or its data source changes, and bindings rely
    /// on this.
    /// </summary>
    public interface INavigationManager : INotifyPropertyChanged
    {
        /// <summary>
        /// The cell that is selected at present across tabs.
        /// </summary>
        SelectedCellModel SelectedCell { get; }

        /// <summary>
        /// Gets the currently selected cell's embedded data source if one exists
        /// </summary>
        ISerDataSource SelectedCellSerDataSource { get; }

        /// <summary>
        /// Gets a value indicating whether auto scrolling to the selected camera is enabled.
        /// </summary>
        bool IsScrollToSelectedCameraEnabled { get; }

        /// <summary>
        /// The cell index has no sign, so it cannot be negative; focusCell also moves keyboard
        /// focus.
        /// </summary>
        void SelectCell(uint cellIndex, TabViewModelBase tabViewModel, bool focusCell = false);
        /// <summary>
        /// A true repeat value means the move comes from a held input and keeps going until
        /// NavigateStop is called.
        /// </summary>
        void NavigateLeft(bool repeat = false);
        void NavigateRight(bool repeat = false);
        void NavigateUp(bool repeat = false);
        /// <summary>
        /// Ends the repeat movement that a Navigate call with repeat set to true started.
        /// </summary>
        void NavigateStop();
        void NavigateDown(bool repeat = false);

        /// <summary>
        /// Notifies the Navigation Manager of a cell view model change.
        /// </summary>
        /// <param name="viewModel">Cell view model.</param>
        void OnCellViewModelChanged(VideoCellViewModelBase viewModel);

        /// <summary>
        /// Checks for a new data source to initiate navigation with and updates property accordingly.
        /// </summary>
        /// <param name="forcePropertyChange">If true then property changed notification will fire regardless if the property has a new value or not.</param>
        void UpdateSelectedCellSerDataSource(bool forcePropertyChange = false);
    }
}
