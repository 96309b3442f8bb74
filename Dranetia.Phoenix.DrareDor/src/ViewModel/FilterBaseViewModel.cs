/*
 * Abstract base for view models behind a filter bar. It holds the filter model, the status texts
 * for the filter and the row count, an enabled flag and a clear-all command. Subclasses supply
 * FilterDetails and ClearAllFilterCommand through the protected setters.
 */
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.ViewModel
{
    public abstract class FilterBaseViewModel : CommonViewModelBase
    {
        public FilterBaseViewModel()
        {
        }

        /// <summary>
        /// A plain auto-property that raises no change notification, so the view sees only the
        /// value present when it binds.
        /// </summary>
        public FilterBaseModel FilterDetails { get; protected set; }

        private string _filterStatusText;
        public string FilterStatusText
        {
            get => _filterStatusText;
            set => Set(ref _filterStatusText, value, false);
        }

        private string _rowCountStatusText;
        public string RowCountStatusText
        {
            get => _rowCountStatusText;
            set => Set(ref _rowCountStatusText, value, false);
        }

        private bool _filterEnabled;
        public bool FilterEnabled
        {
            get => _filterEnabled;
            set => Set(ref _filterEnabled, value, false);
        }

        public RelayCommand ClearAllFilterCommand { get; protected set; }
    }
}
