/*
 * Decides whether the timestamp label is visible from three flags, snapshot, live and
 * show-timestamp-in-live, plus a timestamp-mode visibility. The result is Visible only when the
 * overlay rule and that visibility both allow it.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    public class TimestampLabelVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length < 4)
            {
                throw new ArgumentOutOfRangeException("values", "Expected >= 4 values.");
            }

            var isSnapshot = GetValueAsBool(values[0], false);
            var isLive = GetValueAsBool(values[1], false);
            var showTimestampInLive = GetValueAsBool(values[2], false);

            var showOverlay = false;
            // In live, the label needs both snapshot and the live-timestamp setting. In playback
            // it is hidden only when both are true, e.g. playback with snapshot true and the
            // setting false shows it.
            if (isLive)
            {
                showOverlay = isSnapshot && showTimestampInLive;
            }
            else
            {
                showOverlay = (!isSnapshot || !showTimestampInLive);
            }

            // Unlike the first three values, which fall back to false when not bools, values[3] is
            // cast directly and throws if it is not a Visibility.
            var showInTimestampMode = (Visibility) values[3] == Visibility.Visible;
            return showOverlay && showInTimestampMode ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private static bool GetValueAsBool(object value, bool defaultValue = false)
        {
            return !(value is bool) ? defaultValue : (bool) value;
        }
    }
}
