/*
 * Event arguments carrying a single DateTime, set at construction and read-only to handlers.
 */
using System;

namespace Dranetia.Phoenix.EventViewer.Components
{
    public class DateTimeEventArgs : EventArgs
    {
        public DateTime DateTime { get; private set; }

        public DateTimeEventArgs(DateTime datetime)
        {
            DateTime = datetime;
        }
    }
    
}
