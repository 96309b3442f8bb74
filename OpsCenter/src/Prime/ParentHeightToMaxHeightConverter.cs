using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Logging;
using System.Windows;

namespace Dranetia.Phoenix.UI.Prime
{
    public class ParentHeightToMaxHeightConverter : IValueConverter
    {
        /// <summary>
        /// Converts the height of the parent (Border) to the max height for the RightDockBorder.
        /// </summary>
        /// <param name="value">Should be the Border width</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns>Half the given param.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Fractional heights are rounded to an integer before halving; for example, 601
                // gives 300.5.
                var parentHeight = System.Convert.ToInt32(value);
                // Zero, negative or unconvertible values leave the target unchanged through
                // Binding.DoNothing.
                if (parentHeight > 0)
                    return parentHeight/2d;
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
