/*
 * Two one-way WPF value converters whose ConvertBack throws NotSupportedException: one maps a
 * count to a Visibility, the other maps a bool.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Diagnostics.CodeAnalysis;

namespace Dranetia.Phoenix.EventViewer.Controls
{
    public class SBCountToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            int count = 0;
            try
            {
                if (value != null)
                {
                    // Null counts as 0 and so yields Visible; any value that is not a boxed int
                    // fails the cast and yields Collapsed, e.g. 0 gives Visible, 3 gives
                    // Collapsed, and the string "0" gives Collapsed.
                    count = (int)value;
                }
            }
            catch (Exception)
            {
                return Visibility.Collapsed;
            }

            return count == 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    public class SBBoolToVisibilityConverter : System.Windows.Data.IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // False gives Hidden, not Collapsed, so the element keeps its layout space; null
            // returns null rather than a Visibility, and a non-bool value throws an uncaught
            // InvalidCastException.
            if (value != null)
                return (((bool)value) ? Visibility.Visible : Visibility.Hidden);
            else
                return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
