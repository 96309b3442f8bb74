using System;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Prime.BookmarkList
{
    /// <summary>The calendar of the bookmark list: the month shown and the day picked to filter the bookmarks by.</summary>
    public class BookmarkListCalendarViewModel : SeViewModelBase
    {
        private DateTime _displayDate = DateTime.Today;
        private DateTime? _selectedDate;

        public DateTime DisplayDate
        {
            get => _displayDate;
            set => Set(ref _displayDate, value);
        }

        public DateTime? SelectedDate
        {
            get => _selectedDate;
            set => Set(ref _selectedDate, value);
        }
    }
}
