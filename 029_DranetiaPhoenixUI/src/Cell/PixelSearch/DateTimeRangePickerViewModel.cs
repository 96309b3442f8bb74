using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight;

namespace Dranetia.Phoenix.UI.Cell.PixelSearch
{
    /// <summary>
    /// Picks the time range of a pixel search.
    /// </summary>
    public class DateTimeRangePickerViewModel : ViewModelBase
    {
    }
}
