/*
 * Converts between DeviceTabDisplayType and its int value in both directions. Cast failures are
 * swallowed, and fixed defaults are returned instead.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    class DeviceDisplayTypeToIntConverter : ConverterBase, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int convertedValue = 0;

            try
            {
                // If the cast or conversion throws, including for a null value, the result stays
                // 0.
                convertedValue = System.Convert.ToInt32((DeviceTabDisplayType)value);
            }
            catch
            {
                // ignored
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DeviceTabDisplayType convertedValue = DeviceTabDisplayType.DEVICES;

            try
            {
                // A value that the int unbox rejects, including null, leaves the result at
                // DEVICES.
                convertedValue = (DeviceTabDisplayType) (int)value;
            }
            catch
            {
                // ignored
            }

            return convertedValue;
        }

    }
}
