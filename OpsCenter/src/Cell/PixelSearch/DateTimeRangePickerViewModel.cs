using Dranetia.Phoenix.Common.Extensions;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Cell.PixelSearch
{
    /// <summary>
    /// The time range picker of the pixel search: the range being edited in the picker, and the range set for the
    /// search.
    /// </summary>
    public class DateTimeRangePickerViewModel : ViewModelBase
    {
        private DateTimeRangeNullable _editRange = new DateTimeRangeNullable(null, null);
        private DateTimeRangeNullable _setRange = new DateTimeRangeNullable(null, null);

        public DateTimeRangeNullable EditRange
        {
            get => _editRange;
            set => Set(ref _editRange, value);
        }

        public DateTimeRangeNullable SetRange
        {
            get => _setRange;
            set => Set(ref _setRange, value);
        }
    }
}
