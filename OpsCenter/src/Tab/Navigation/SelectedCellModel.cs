/*
 * Resolves a stored cell index in a tab to that tab's live video cell view model on each read. It
 * returns null when cells are unsupported, the index is past the end or the cell is cleaning up.
 * Nothing is cached, so the owner calls OnCellViewModelChanged to make bindings re-read both
 * CellViewModel and the data source derived from it.
 */
using System.Linq.Expressions;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Tab.Navigation
{
    public class SelectedCellModel : SeObservableObject
    {
        public SelectedCellModel(int cellIndex, TabViewModelBase tabViewModel)
        {
            CellIndex = cellIndex;
            TabViewModel = tabViewModel;
        }

        public int CellIndex { get; private set; }

        public TabViewModelBase TabViewModel { get; private set; }

        public VideoCellViewModelBase CellViewModel
        {
            get
            {
                if ((TabViewModel?.Capabilities.Cells.IsSupported ?? false) &&
                    CellIndex <= TabViewModel.Capabilities.Cells.CellViewModels.Count - 1)
                {
                    var viewModel = TabViewModel.Capabilities.Cells.CellViewModels[CellIndex] as VideoCellViewModelBase;
                    // A null result from the cast, meaning the cell is not a video cell, also ends
                    // up returning null because the ?? false makes this test false.
                    if (!viewModel?.IsCleaningUp ?? false)
                    {
                        return viewModel;
                    }
                }

                return null;
            }
        }

        public ISerDataSource SerDataSource => CellViewModel?.DataSource;

        internal void OnCellViewModelChanged()
        {
            RaisePropertyChanged(() => CellViewModel);
            RaisePropertyChanged(() => SerDataSource);
        }
    }
}
