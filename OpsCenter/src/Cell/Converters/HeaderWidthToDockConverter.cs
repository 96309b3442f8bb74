using System;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    /// <summary>
    /// A PixelSearchWrapConverter that can be used to evaluate a value and return a Dock if the value requires a "wrap" to be done (based on its current value versus a threshold)
    /// </summary>
    public class HeaderWidthToDockConverter : PixelSearchWrapConverter
    {
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Dock value of bottom or right</returns>
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // For example, a width of 200 docks the header at the bottom, and 300 docks it on the
            // right.
            return RequiresWrap(value) ? Dock.Bottom : Dock.Right;
        }
    }
}
