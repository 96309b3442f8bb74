/*
 * Builds the data context for one command setting's view from a multi-binding of the setting and
 * the ManageDevicesViewModel, asking that page's TabViewModelFactory for a view model sized to the
 * current device selection.
 */
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.CommandTypeSettings;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.CommandTypeSettings
{
    public class CommandTypeToDataContextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly two bound values are needed; a wrong count, or an unset value that WPF
            // passes while a source is unresolved, yields null.
            if (values == null || values.Count() != 2 || values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return null;
            }

            if (values[0] is DeviceSettingModel deviceSetting &&
                values[1] is ManageDevicesViewModel mdvm)
            {
                // A null selection counts as zero devices.
                var deviceCount = mdvm.SelectedDevices?.Count ?? 0;
                return mdvm.TabViewModelFactory.NewCommandTypeViewModel(deviceSetting, deviceCount);
            }

            return null;
        }

        /// <summary>
        /// One-way converter: ConvertBack throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
