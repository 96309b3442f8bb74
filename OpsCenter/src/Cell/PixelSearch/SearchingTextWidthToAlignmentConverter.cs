/*
 * Centres text whose measured width exceeds the width passed as the parameter, and left-aligns it
 * otherwise, equal widths included.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Cell.PixelSearch
{
    public class SearchingTextWidthToAlignmentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var textWidth = (double)value;
            // Both value and parameter must be boxed doubles. A plain string parameter from XAML
            // fails this cast.
            var allowedWidth = (double)parameter;
            return (textWidth > allowedWidth) ? HorizontalAlignment.Center : HorizontalAlignment.Left;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
