/*
 * Carries a single DateTime value as event data, set once in the constructor.
 */
using System;

namespace Dranetia.Phoenix.UI.Core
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
