using System;
using System.Linq;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    /// <summary>
    /// This converter is used to show the encoder data source status in the device tree for USB encoders.
    /// </summary>
    public class EncoderDataSourceStatusVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts boolean data source status, data source selection and status of data source and status of data source to a visibility value.
        /// </summary>
        /// <param name="values">Usage of data source, selection for data source and statuses of data sources, encoder source and encoder status (in this order).</param>
        /// <param name="targetType">The target type. It is not used.</param>
        /// <param name="parameter">A parameter passed to the converter. It is not used.</param>
        /// <param name="culture">The culture of conversion. It is not used.</param>
        /// <returns>The data source status icon visibility for USB encoders.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than five values or any unresolved binding hides the icon instead of throwing
            // during layout.
            if (values.Count() < 5 ||
                values.Any(item => item == null || item == DependencyProperty.UnsetValue))
            {
                return Visibility.Collapsed;
            }

            // The first three values are read as booleans in a fixed order: data source in use,
            // data source selected, encoder is USB.
            bool isUsedDataSource = System.Convert.ToBoolean(values[0]);
            bool isSelectedDataSource = System.Convert.ToBoolean(values[1]);
            bool isEncoderUSB = System.Convert.ToBoolean(values[2]);
            string statusDataSource = values[3].ToString();
            string statusEncoder = values[4].ToString();

            // The icon only shows for a USB encoder whose selected data source is not in use and
            // whose status text matches the encoder's status text exactly; the comparison is
            // ordinal and case-sensitive.
            if (isEncoderUSB &&
                isSelectedDataSource &&
                isUsedDataSource == false &&
                string.Equals(statusDataSource, statusEncoder))
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Collapsed;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
