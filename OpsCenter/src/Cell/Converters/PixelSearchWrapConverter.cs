using System;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    /// <summary>
    /// Converter that uses the width of its valueProperty to indicate if it should do a given wrap conversion. This is used to convert the 
    /// displayProperties of UI elements on the PixelSearchCanvas based on the size of the element.
    /// </summary>
    public abstract class PixelSearchWrapConverter : IValueConverter
    {
        /// <summary>
        /// Element widths under 250 px count as narrow; a width of exactly 250 does not wrap.
        /// </summary>
        private static readonly double WIDTH_THRESHOLD_PX = 250; // If the CVS rect width is less than this, we will "wrap"/modify its content for better readability

        public abstract object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture);

        /// <summary>
        /// This class doesn't support conversion back.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public virtual object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Evaluates the value and returns if the value needs to be "wrapped"
        /// </summary>
        /// <param name="value"></param>
        /// <returns> boolean true if the value should be wrapped</returns>
        protected bool RequiresWrap(object value)
        {
            // A missing width never wraps. Any other value must be a boxed double or the cast
            // throws.
            if (value == null || value == System.Windows.DependencyProperty.UnsetValue)
            {
                return false;
            }

            return (double)value < WIDTH_THRESHOLD_PX; // This value is a hard pixel value. 
        }
    }
}
