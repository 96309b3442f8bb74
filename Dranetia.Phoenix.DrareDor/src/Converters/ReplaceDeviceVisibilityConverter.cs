/*
 * Shows the replace-device control only when a device is selected, not commissioned, and of a type
 * listed in ReplaceDeviceDialogViewModel.SupportedDeviceTypes. The values arrive in this order:
 * selected flag, DeviceState, DeviceType.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    public class ReplaceDeviceVisibilityConverter : ConverterBase, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Validate from ConverterBase is given the expected count of three. If validation
            // fails, the target is left unchanged.
            if (!Validate(values, 3))
            {
                return System.Windows.Data.Binding.DoNothing;
            }

            // These are direct casts, so a value of a different type here throws.
            bool selected = (bool)values[0];
            DeviceState state = (DeviceState)values[1];
            DeviceType type = (DeviceType)values[2];

            return selected && state == DeviceState.NotCommissioned && ReplaceDeviceDialogViewModel.SupportedDeviceTypes.Contains(type) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
