/*
 * Orders a mixed set of alarm-input and relay-output models. Two items of the same kind are
 * ordered by their State, an alarm always sorts before a relay, and an alarm also sorts before any
 * object that is neither model.
 */
using Dranetia.Phoenix.DrareDor.Models;
using System;

namespace Dranetia.Phoenix.DrareDor.Comparers
{
    class AlarmAndRelayTypeStateComparer : ISourceObjectComparer
    {
        private const int HIGHER_SORT_ORDER = 1;
        private const int LOWER_SORT_ORDER = -1;
        private const int ALARM_TO_RELAY_SORT_RESULT = -1;
        private const int RELAY_TO_ALARM_SORT_RESULT = 1;

        /// <summary>
        /// Each argument is cast to both model types with as, so a null or unrelated argument
        /// leaves both of its casts null.
        /// </summary>
        public int Compare(object x, object y)
        {
            int result;

            var xAlarmDevice = x as DrareDorAlarmInputModel;
            var yAlarmDevice = y as DrareDorAlarmInputModel;

            var xRelayOutput = x as DrareDorRelayOutputModel;
            var yRelayOutput = y as DrareDorRelayOutputModel;

            if (xAlarmDevice!=null)
            {
                if (yAlarmDevice != null)
                    result = xAlarmDevice.State.CompareTo(yAlarmDevice.State);
                else if (yRelayOutput != null)
                {
                    result = ALARM_TO_RELAY_SORT_RESULT;
                }
                else
                {
                    // Both y casts were already found null in this branch, so the alarm x sorts
                    // first with -1.
                    result = yAlarmDevice != null || yRelayOutput != null ? HIGHER_SORT_ORDER : ALARM_TO_RELAY_SORT_RESULT;
                }
            }
            else if (xRelayOutput!=null)
            {
                if (yRelayOutput != null)
                    result = xRelayOutput.State.CompareTo(yRelayOutput.State);
                else if (yAlarmDevice != null)
                {
                    result = RELAY_TO_ALARM_SORT_RESULT;
                }
                else
                {
                    result = yAlarmDevice != null || yRelayOutput != null ? ALARM_TO_RELAY_SORT_RESULT : RELAY_TO_ALARM_SORT_RESULT;
                }
            }
            else
            {
                // An x that is neither model, including null, is reported as greater than y
                // whatever y is.
                result = RELAY_TO_ALARM_SORT_RESULT;
            }

            return result;
        }
    }
}
