/*
 * Immutable messenger payload describing one cell selection: the cell's unsigned index, the owning
 * tab view model, whether the cell should take focus, its selected-cell model and its data source.
 */
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Serenity.Interfaces;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Tab.Messages
{
    public class CellSelectedMessage : MessageBase
    {
        /// <summary>
        /// Unsigned, so a negative index cannot be carried.
        /// </summary>
        public uint SelectedCellIndex { get; }
        public TabViewModelBase ActiveTabViewModel { get; }
        public bool FocusCell { get; }
        public SelectedCellModel SelectedCell { get; }
        public ISerDataSource SelectedCellSerDataSource { get; }
        public CellSelectedMessage(uint cellIndex, TabViewModelBase tabViewModel, bool focusCell, SelectedCellModel selectedCell, ISerDataSource selectedCellSerDataSource)
        {
            SelectedCellIndex = cellIndex;
            ActiveTabViewModel = tabViewModel;
            FocusCell = focusCell;
            SelectedCell = selectedCell;
            SelectedCellSerDataSource = selectedCellSerDataSource;
        }
    }
}
