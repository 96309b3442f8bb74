/*
 * Holds the calendar's chosen moment as three linked DateTime values with change notification.
 * Timestamp is the full value, CalendarTarget is its date with the time removed, and TimeOnly is a
 * time of day that always carries Timestamp's date. Setting any one of them pushes the change to
 * the others, and the equality check in each setter is what ends the chain.
 */
using System;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.EventViewer.Components
{
    public class CalendarControlViewModel : CommonViewModelBase
    {
        public DateTime Timestamp
        {
            get => _timestamp;
            set
            {
                if (_timestamp != value)
                {
                    _timestamp = value;
                    NotifyPropertyChanged();
                    // Passing the full value lets CalendarTarget strip the time and move TimeOnly
                    // to the new date.
                    CalendarTarget = value;
                }
            }
        }

        public DateTime TimeOnly
        {
            get => _timeOnly;
            set
            {
                // Only the incoming time of day is kept. For example, 18:45 on any day becomes
                // 18:45 on Timestamp's date.
                value = Timestamp.Date.Add(value.TimeOfDay);

                if (_timeOnly != value)
                {
                    _timeOnly = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public DateTime CalendarTarget
        {
            get => _calendarTarget;
            set
            {
                var change = value.Subtract(value.TimeOfDay); // Remove time-of-day

                if (_calendarTarget != change)
                {
                    _calendarTarget = change;
                    NotifyPropertyChanged();

                    // Picking day D sets this field to D at 00:00 and then sets Timestamp to D
                    // plus its old time. That setter calls back here with D at 00:00, which is
                    // equal, so the chain stops; TimeOnly then moves to D with its time kept.
                    var ts = change.Add(Timestamp.TimeOfDay);

                    // Changing month/year only changes the timestamp,
                    // so trigger the Timestamp event
                    Timestamp = ts;
                    TimeOnly = change.Add(_timeOnly.TimeOfDay);
                }
            }
        }

        public bool IsCurrentTimeButtonKeyboardFocused
        {
            get => _isCurrentTimeButtonKeyboardFocused;
            set
            {
                if (_isCurrentTimeButtonKeyboardFocused != value)
                {
                    _isCurrentTimeButtonKeyboardFocused = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool IsGoButtonKeyboardFocused
        {
            get => _isGoButtonKeyboardFocused;
            set
            {
                if (_isGoButtonKeyboardFocused != value)
                {
                    _isGoButtonKeyboardFocused = value;
                    NotifyPropertyChanged();
                }
            }
        }

        private DateTime _timestamp = DateTime.Now;
        /// <summary>
        /// Starts at DateTime's default value, so the first Timestamp change always updates it.
        /// </summary>
        private DateTime _calendarTarget;
        private DateTime _timeOnly = DateTime.Now;
        private bool _isCurrentTimeButtonKeyboardFocused;
        private bool _isGoButtonKeyboardFocused;
    }
}
