/*
 * Compares two values chronologically when both are boxed DateTime values.
 */
using System;
using System.Collections;

namespace Dranetia.Phoenix.DrareDor.Comparers
{
    public class DateTimeComparer :IComparer
    {
        public DateTimeComparer()
        {
        }
        public int Compare(object objValue1, object objValue2)
        {
            if (objValue1 is DateTime && objValue2 is DateTime)
            {
                DateTime firstValue = (DateTime)objValue1;
                DateTime secondValue = (DateTime)objValue2;
                // DateTime.CompareTo compares ticks and ignores the Kind of either value.
                return firstValue.CompareTo(secondValue);
            }
            else
            {
                // We don't know what type of values we are supposed to compare.
                return -1;
            }
        }
    }
}
