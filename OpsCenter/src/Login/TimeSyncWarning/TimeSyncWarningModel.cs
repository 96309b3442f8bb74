/*
 * Holds one system's name, address and optional clock difference for a row in the time sync
 * warning list, along with a text form of that difference.
 */
using System;

namespace Dranetia.Phoenix.UI.Login.TimeSyncWarning
{
    public class TimeSyncWarningModel
    {
        private string _name;
        private string _address;
        private TimeSpan? _timeDifference;

        public TimeSyncWarningModel(string name, string address, TimeSpan? timeDifference)
        {
            Name = name;
            Address = address;
            TimeDifference = timeDifference;
        }

        public TimeSpan? TimeDifference
        {
            get
            {
                return _timeDifference;
            }

            set
            {
                _timeDifference = value;
            }
        }
        
        public string Address
        {
            get
            {
                return _address;
            }

            set
            {
                _address = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Empty when no difference is known. Otherwise it gives the total seconds to two decimals,
        /// so 90 seconds reads "90.00" and a negative difference keeps its minus sign.
        /// </summary>
        public string FriendlyDifference
        {
            get
            {
                if (!TimeDifference.HasValue)
                {
                    return string.Empty;
                }

                return TimeDifference.Value.TotalSeconds.ToString("0.00");
            }
        }
    }
}
