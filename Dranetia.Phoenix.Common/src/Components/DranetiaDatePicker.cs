using System.Windows.Controls;

namespace Dranetia.Phoenix.Common.Components
{
    /// <summary>
    /// The product's date picker: a date picker that takes typed dates in the short format.
    /// </summary>
    public class DranetiaDatePicker : DatePicker
    {
        public DranetiaDatePicker()
        {
            SelectedDateFormat = DatePickerFormat.Short;
        }
    }
}
