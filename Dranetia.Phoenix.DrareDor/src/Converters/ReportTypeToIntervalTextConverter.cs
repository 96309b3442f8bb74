/*
 * Supplies the interval header or description text for a report type. Which of the two is returned
 * is set by the Header and Description properties on the converter instance.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    public class ReportTypeToIntervalTextConverter : IValueConverter
    {
        /// <summary>
        /// Exactly one of Header and Description must be true to get text. If both or neither are
        /// true, the result is an empty string.
        /// </summary>
        public bool Header { get; set; }
        public bool Description { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ReportType)
            {
                ReportType reportType = (ReportType) value;

                // Only LINE_COUNT reports have interval text. Every other report type gets an
                // empty string.
                if (reportType == ReportType.LINE_COUNT)
                {
                    if (Header && !Description)
                    {
                        return PhoenixStrings.ReportCountingLinesIntervalHeader;
                    }

                    if (!Header && Description)
                    {
                        return PhoenixStrings.ReportCountingLinesIntervalDescription;
                    }
                }
            }

            // An empty string clears the target text, unlike Binding.DoNothing. This is also the
            // result for values that are not a ReportType.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
