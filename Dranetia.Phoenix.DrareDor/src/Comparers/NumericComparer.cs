/*
 * Compares two values numerically when both are boxed int values, with an optional reversed order.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace Dranetia.Phoenix.DrareDor.Comparers
{
    public class NumericComparer : IComparer
    {
        /// <summary>
        /// When set, larger numbers sort first.
        /// </summary>
        public bool Inverted { get; set; }

        public NumericComparer()
        {
        }
        public int Compare(object objValue1, object objValue2)
        {
            try
            {
                // Only boxed int values pass this check. For example, a boxed long or the string
                // "5" skips this block and reaches the final return.
                if (objValue1 is int && objValue2 is int)
                {
                    int firstValue = Convert.ToInt32(objValue1);
                    int secondValue = Convert.ToInt32(objValue2);
                    if (Inverted)
                    {
                        return secondValue.CompareTo(firstValue);
                    }
                    else
                    {
                        return firstValue.CompareTo(secondValue);
                    }

                }
            }
            catch
            {
                return -1;
            }
            // We don't know what type of values we are supposed to compare.
            return -1;
        }
    }


}
