namespace Dranetia.Phoenix.UI.Playback
{
    using System;
    using System.Globalization;
    using System.Linq;

    public class DateTimeHelper
    {
        /// <summary>
        /// Returns the date pattern in the DateTimeFormat of the given culture info that represents
        /// the long date format, but without the day-of-the-week string (if one exists).
        /// </summary>
        /// <param name="cultureInfo">The culture info to extract the date format from.</param>
        /// <remarks>The format is derived from the values of the DateTimeFormatInfo.AllDateTimePatterns array.</remarks>
        /// <returns></returns>
        public static string GetLongDatePatternWithoutWeekday(CultureInfo cultureInfo)
        {
            // Every date, time and combined pattern the culture knows; a candidate must appear
            // verbatim inside the long date pattern to be chosen.
            string[] allPatterns = cultureInfo.DateTimeFormat.GetAllDateTimePatterns();
            string longDatePatternSpecifier = cultureInfo.DateTimeFormat.LongDatePattern;
            string formatString = string.Empty;

            foreach (string patternSpecifier in allPatterns)
            {
                // Both checks test for "ddd", since "dddd" always contains it, so any pattern
                // naming the weekday, short or full, is rejected.
                if (longDatePatternSpecifier.Contains(patternSpecifier) &&
                    !patternSpecifier.Contains("ddd") && !patternSpecifier.Contains("dddd"))
                {
                    // The longest matching pattern wins, so "d MMMM yyyy" is preferred over "MMMM
                    // yyyy" when both sit inside the long pattern. On equal lengths the first one
                    // found is kept.
                    if (patternSpecifier.Length > formatString.Length)
                    {
                        formatString = patternSpecifier;
                    }
                }
            }

            // Did not find a match from all the date time patterns.
            if (string.IsNullOrEmpty(formatString))
            {
                // With no weekday-free match, the full long pattern is returned, and it may still
                // contain the weekday.
                return longDatePatternSpecifier;
            }

            return formatString;
        }

        /// <summary>
        /// Returns the same value as the LongDatePattern but with months displayed in abbreviated form, and
        /// without the day-of-the-week string (if one exists)
        /// </summary>
        /// <param name="cultureInfo"></param>
        /// <returns></returns>
        public static string GetAbbreviatedLongDatePatternWithoutWeekday(CultureInfo cultureInfo)
        {
            // Note that we can't just search for all the month specifiers in the DateTimeFormatInfo.AllDateTimePatterns
            // array and then add the abbreviated version of them to the string because we would end up with something
            // like "dMMM" if the result from the LongDatePatternWithoutWeekday is "d MMMM" (notice the space).
            // We don't want to iterate over the lists of month specifiers and attempt to search-and-replace because
            // of the potential cost. Therefore, we made the decision to only search-and-replace the patterns that
            // are in use: i.e. the month specifiers in the LongDatePatternWithoutWeekday or any other Date-related specifier.
            string longDatePatternWithoutWeekday = GetLongDatePatternWithoutWeekday(cultureInfo);

            // Only the full month name is shortened, so "d MMMM yyyy" becomes "d MMM yyyy".
            // Patterns with no "MMMM" come back unchanged.
            return longDatePatternWithoutWeekday.Replace("MMMM", "MMM");
        }

        /// <summary>
        /// Gets the bigger DateTime.
        /// </summary>
        /// <param name="dt1"></param>
        /// <param name="dt2"></param>
        /// <returns></returns>
        public static DateTime Max(DateTime dt1, DateTime dt2)
        {
            // When both values are equal, the first argument is returned.
            return dt1 >= dt2 ? dt1 : dt2;
        }

        /// <summary>
        /// Gets the smaller DateTime.
        /// </summary>
        /// <param name="dt1"></param>
        /// <param name="dt2"></param>
        /// <returns></returns>
        public static DateTime Min(DateTime dt1, DateTime dt2)
        {
            return dt1 <= dt2 ? dt1 : dt2;
        }
    }
}
