using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using NodaTime;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    /// <summary>
    /// Converter that transforms two values, the isLive and timestamp values, into a thickness object.
    /// </summary>
    public class TimestampToCameraNameMarginConverter : IMultiValueConverter
    {
        /// <summary>
        /// Padding on each side of the text.
        /// </summary>
        private const int RIGHT_MARGIN_BUFFER = 12;

        /// <summary>
        /// Returns a computed thickness for the padding of the cell camera name control.
        /// </summary>
        /// <param name="values">The values that should be passed in.</param>
        /// <param name="targetType">Unused.</param>
        /// <param name="parameter">Unused.</param>
        /// <param name="culture">Unused.</param>
        /// <returns>The Thickness of the camera name.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The four bound values are expected in this order: live flag, timestamp, name label,
            // live-label flag. A missing or mistyped value leaves the current margin unchanged.
            if (values.Length != 4 || !(values[0] is bool) || !(values[1] is Instant) ||
                !(values[2] is CellCameraNameLabel) || !(values[3] is bool))
            {
                return Binding.DoNothing;
            }

            var isLive = (bool) values[0];
            var useLiveLabelForTimestamp = (bool) values[3];

            // The actual timestamp in values[1] is not used for measuring. A fixed sample with
            // two-digit fields is shifted by the system zone's offset and measured instead, so the
            // margin stays steady as time ticks.
            var sampleTimestamp = Instant.FromUtc(2000, 12, 30, 12, 59);
            sampleTimestamp = sampleTimestamp.PlusTicks(
                DateTimeZoneProviders.Tzdb.GetSystemDefault().GetUtcOffset(sampleTimestamp).Ticks);

            var timestampLabelMargin = GetRightMargin(isLive, useLiveLabelForTimestamp,
                sampleTimestamp, ((CellCameraNameLabel) values[2]).dataSourceNameTextBlock,
                culture);
            // The left margin is the same buffer as the right one.
            return new Thickness(RIGHT_MARGIN_BUFFER, 0, timestampLabelMargin, 0);
        }

        /// <summary>
        /// Gets the width of the camera name.
        /// </summary>
        /// <param name="isLive">If the message is live or recorded.</param>
        /// <param name="useLiveLabelForTimestamp">If the console playback is okay or if its live.</param>
        /// <param name="timestamp">If we are playing back, the timestamp value.</param>
        /// <param name="cellCameraName">The containing camera name.</param>
        /// <param name="culture">Time Zone value.</param>
        /// <returns>The width of the camera name.</returns>
        private static int GetRightMargin(bool isLive, bool useLiveLabelForTimestamp, Instant timestamp,
            TextBlock cellCameraName, CultureInfo culture)
        {
            var converter = new LocalTimestampLabelValueConverter();

            // The label is measured with the same text that the tile shows: the live text only
            // when the stream is live and the live label is enabled, otherwise the formatted
            // sample time.
            var timestampLabelText = isLive && useLiveLabelForTimestamp
                ? PhoenixStrings.VideoCellLiveTimestamp
                : (string) converter.Convert(timestamp, typeof(string), null, culture);
            if (timestampLabelText != null)
            {
                // The width is measured in the name block's own font and truncated to whole units
                // before the buffer is added; for example, 87.6 gives 87 + 12 = 99.
                return (int) cellCameraName.GetFormattedText(timestampLabelText).WidthIncludingTrailingWhitespace
                       + RIGHT_MARGIN_BUFFER;
            }
            else
            {
                Log.Debug("Timestamp is null. Can not calculate right margin.");
                // A null label still reserves the buffer, so the name keeps a gap from the edge.
                return RIGHT_MARGIN_BUFFER;
            }
        }

        /// <summary>
        /// Not Implemented.
        /// </summary>
        /// <param name="value">Unused.</param>
        /// <param name="targetTypes">Unused.</param>
        /// <param name="parameter">Unused.</param>
        /// <param name="culture">Unused.</param>
        /// <returns>Unused.</returns>
        /// <exception cref="NotImplementedException">Always.</exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
