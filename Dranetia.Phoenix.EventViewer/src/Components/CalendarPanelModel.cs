/*
 * Holds a UTC date-time as separate date and time parts plus a display date, raising a change
 * notification on each set. Combined rebuilds one UTC instant from the two parts, working in local
 * time.
 */
using System;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.EventViewer.Components
{
    public class CalendarPanelModel : SeObservableObject
    {
        private DateTime _datePart;
        public DateTime DatePart 
        {
            get { return _datePart; }
            set 
            {
                value.ThrowIfNotUtc();

                _datePart = value;

                NotifyPropertyChanged("DatePart");
            }
        }

        private DateTime _timePart;
        public DateTime TimePart 
        {
            get { return _timePart; }
            set 
            {
                value.ThrowIfNotUtc();

                _timePart = value;
            
                NotifyPropertyChanged("TimePart");
            }
        }

        private DateTime _displayDate;
        public DateTime DisplayDate
        {
            get { return _displayDate; }
            set 
            {
                value.ThrowIfNotUtc();

                _displayDate = value;

                NotifyPropertyChanged("DisplayDate");
            }
        }

        public DateTime Combined
        {
            // Example at UTC+2: DatePart 2020-03-05 23:30 UTC is local 03-06 and TimePart 10:00
            // UTC is local 12:00, so Combined is local 2020-03-06 12:00, returned as 10:00 UTC.
            get { return DatePart.ToLocalTime().Date.Add(TimePart.ToLocalTime().TimeOfDay).ToUniversalTime(); }
        }
    }
}
