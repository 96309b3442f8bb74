/*
 * WPF converter that shows an element for every recognized event source type except
 * SelectedSource, reading the bound value's string form case-insensitively.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Triggers
{
    public class SourceTypeVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Visibility.Collapsed;
            }

            // Null, or text that is neither an EventSourceType name nor a number, collapses the
            // element. For example, "anysource" parses to AnySource and gives Visible.
            if (!Enum.TryParse(value.ToString(), true, out EventSourceType sourceType))
            {
                return Visibility.Collapsed;
            }

            if (sourceType == EventSourceType.SelectedSource)
            {
                return Visibility.Collapsed;
            }
            else
            {
                return Visibility.Visible;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
