/*
 * Filter view model backed by a plain FilterBaseModel. It adds a DataType selection, which raises
 * change notification through Set.
 */
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using Dranetia.Phoenix.DrareDor.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.Events
{
    public class FilterViewModel : FilterBaseViewModel
    {
        private DataTypeFilter _dataType;

        public FilterViewModel()
        {
            FilterDetails = new FilterBaseModel();
        }
        public DataTypeFilter DataType { get => _dataType; set => Set(ref _dataType, value); }
    }
}
