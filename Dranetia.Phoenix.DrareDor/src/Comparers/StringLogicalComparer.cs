using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace Dranetia.Phoenix.DrareDor.Comparers
{
    /// <summary>
    /// Natural-order string compare: runs of digits compare by numeric value, letters compare
    /// without case, and empty strings come first.
    /// </summary>
    public class StringLogicalComparer : IComparer
    {
        public int Compare(object objValue1, object objValue2)
        {
            // Values are turned into strings first, so numbers and other objects can be compared
            // as text too.
            string value1 = Convert.ToString(objValue1);
            string value2 = Convert.ToString(objValue2);

            if (value1 == null && value2 == null)
            {
                return 0;
            }
            else if (value1 == null)
            {
                return -1;
            }
            else if (value2 == null)
            {
                return 1;
            }
            // empty strings sort first.
            else if (value1.Equals(string.Empty) && value2.Equals(string.Empty))
            {
                return 0;
            }
            else if (value1.Equals(string.Empty))
            {
                return -1;
            }
            else if (value2.Equals(string.Empty))
            {
                return 1;
            }
            int nValue1Len = value1.Length;
            int nValue2Len = value2.Length;

            // Character strings are weighted higher than non.
            bool bValue1Alpha = Char.IsLetterOrDigit(value1, 0);
            bool bValue2Alpha = Char.IsLetterOrDigit(value2, 0);

            if (bValue1Alpha && !bValue2Alpha)
            {
                return 1;
            }
            else if (!bValue1Alpha & bValue2Alpha)
            {
                return -1;
            }
            int nCount1 = 0;
            int nCount2 = 0;
            int nCompare = 0;

            do
            {
                // The two cursors move separately, because a digit run can be a different length
                // in each string.
                bool bValue1Numeric = Char.IsDigit(value1, nCount1);
                bool bValue2Numeric = Char.IsDigit(value2, nCount2);

                if (!bValue1Numeric && !bValue2Numeric)
                {
                    // char to char compare.
                    bool bValue1Char = Char.IsLetter(value1, nCount1);
                    bool bValue2Char = Char.IsLetter(value2, nCount2);
                    // Two letters, or two symbols, compare directly; a symbol paired with a letter
                    // sorts before the letter.
                    if ((bValue1Char & bValue2Char) || (!bValue1Char && !bValue2Char))
                    {
                        // valid comparison.
                        if (bValue1Char && bValue2Char)
                        {
                            // we don't care upper from lower.
                            nCompare = (Char.ToLower(value1[nCount1]).CompareTo(Char.ToLower(value2[nCount2])));
                        }
                        else
                        {
                            nCompare = (value1[nCount1].CompareTo(value2[nCount2]));
                        }
                        // any comparison result.
                        if (nCompare != 0)
                        {
                            return nCompare;
                        }
                    }
                    else if (!bValue1Char && bValue2Char)
                    {
                        return -1;
                    }
                    else if (bValue1Char && !bValue2Char)
                    {
                        return 1;
                    }
                }
                else if (bValue1Numeric && bValue2Numeric)
                {
                    // CompareNum moves both cursors to the last digit of their runs, so the
                    // increment below steps past each number.
                    nCompare = CompareNum(value1, ref nCount1, value2, ref nCount2);

                    if (nCompare != 0)
                    {
                        return nCompare;
                    }
                }
                else if (bValue1Numeric)
                {
                    // A digit sorts before a letter or symbol at the same position, so "a1" comes
                    // before "aa".
                    return -1;
                }
                else if (bValue2Numeric)
                {
                    return 1;
                }
                nCount1++;
                nCount2++;

                // if both strings are exhausted and nothing's suggested that the two aren't equal then they are equal.
                if (nCount1 >= nValue1Len && nCount2 >= nValue2Len)
                {
                    return 0;
                }
                else if (nCount1 >= nValue1Len) // if we've run out of string we pad with blanks which sort first.
                {
                    return -1;
                }
            }
            while (nCount2 < nValue2Len);
            // Reached when the second string runs out first, so the longer first string sorts
            // after it.
            return 1;
        }

        ///
        /// Compare two numeric strings that are embedded within a container type.  
        /// 
        /// first string containing numeric value.
        /// starting offset in the first string
        /// second string containing numeric value.
        /// starting offset in the second value.
        /// -1 : objValue1 &lt; objValue2
        ///  1 : objValue1 &gt; objValue2
        ///  0 : objValue1 == objValue2
        private static int CompareNum(string stringvalue1, ref int numeric1, string stringvalue2, ref int numeric2)
        {
            // Compares the digit runs starting at numeric1 and numeric2 by value, leaving each
            // index on the last digit of its run.
            int nNonZeroStart1 = numeric1;
            int nNonZeroStart2 = numeric2;

            int end1 = numeric1;
            int end2 = numeric2;
            int iStart1 = numeric1;
            int iStart2 = numeric2;

            // search numeric marks limits.
            ScanNumEnd(stringvalue1, numeric1, ref end1, ref nNonZeroStart1);
            ScanNumEnd(stringvalue2, numeric2, ref end2, ref nNonZeroStart2);

            iStart1 = numeric1;
            numeric1 = end1 - 1;
            iStart2 = numeric2;
            numeric2 = end2 - 1;

            // do bulk of numeric compare.
            int nNonZeroLen1 = end1 - nNonZeroStart1;
            int nNonZeroLen2 = end2 - nNonZeroStart2;
            if (nNonZeroLen1 < nNonZeroLen2)
            {
                return -1;
            }
            else if (nNonZeroLen1 > nNonZeroLen2)
            {
                return 1;
            }
            else
            {
                // run up the existing values. We already know that the remaining
                // chars are equal.
                int nCount2 = nNonZeroStart2;
                // When the significant lengths match, comparing digit by digit from the left gives
                // the numeric order, because the code for each digit grows with its value.
                for (int nCount1 = nNonZeroStart1; nCount1 <= numeric1; nCount1++)
                {
                    int nCompare = stringvalue1[nCount1].CompareTo(stringvalue2[nCount2]);
                    if (nCompare != 0)
                    {
                        return nCompare;
                    }
                    nCount2++;
                }
            }

            // Equal values such as "07" and "7" are told apart by full run length; the run with
            // more leading zeros comes first.
            int nRemainder1 = end1 - iStart1;
            int nRemainder2 = end2 - iStart2;

            if (nRemainder1 == nRemainder2)
            {
                return 0;
            }
            else if (nRemainder1 > nRemainder2)
            {
                // the value with more leading zeros sorts first.
                return -1;
            }
            return 1;
        }

        ///
        /// scan to end of numeric mark.
        /// 
        /// string to process
        /// offset from which to proces
        /// last valid offset
        /// mark non-zero beginning

        private static void ScanNumEnd(string s, int start, ref int end, ref int nonZeroStart)
        {
            nonZeroStart = start;
            end = start;
            bool bAllZeros = true;
            // pass any '0's.
            while (Char.IsDigit(s, end))
            {
                if (bAllZeros)
                {
                    if (s[end].Equals('0'))
                    {
                        nonZeroStart++;
                    }
                    else
                    {
                        bAllZeros = false;
                    }
                }
                end++;
                if (end >= s.Length)
                {
                    break;
                }
            }
        }
    }
}
