/*
 * Holds the popup's selected timestamp, which starts at the local time the instance was created,
 * along with a calendar-visibility flag and two keyboard-focus flags that the view writes.
 */
using System;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.UI.Playback
{
    public class JumpToPopupViewModel : SeObservableObject
    {
        private bool _showCalendar;
        private DateTime _timestamp = DateTime.Now;

        public JumpToPopupViewModel() 
        {
        }

#region Properties
        public DateTime Timestamp
        {
            get { return _timestamp; }
            // Timestamp raises a change notification only when the value really differs, whereas
            // ShowCalendar raises one on every set, even when the value is the same.
            set
            {
                if (_timestamp != value)
                {
                    _timestamp = value;
                    NotifyPropertyChanged("Timestamp");
                }
            }
        }

        public bool IsCurrentTimeButtonKeyboardFocused { get; set; }
        public bool IsGoButtonKeyboardFocused { get; set; }

        public bool ShowCalendar
        {
            get { return _showCalendar; }
            set
            {
                _showCalendar = value;
                NotifyPropertyChanged("ShowCalendar");
            }
        }
#endregion
    }
}
