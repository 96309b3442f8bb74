/*
 * Decides whether the device details separator is shown by reading a multi-binding of counts.
 * Values 0 and 1 are the alarm and device counts. Depending on the number of bound values, an
 * access count and an edit-mode flag are also read. Each value is turned into a bool by testing
 * Convert.ToInt32 of it for being greater than zero, so booleans (true becomes 1) and counts both
 * work.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Converters;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    class DeviceDetailsSeparatorVisibilityConverter : ConverterBase, IMultiValueConverter
    {
        private const int MIN_REQUIRED_VALUES = 2;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (!Validate(values, MIN_REQUIRED_VALUES))
            {
                return Binding.DoNothing;
            }

            // Both counts are read before the length check. This means Validate with a minimum of
            // 2 must succeed first, or indexing would fail.
            bool isAlarmsValid = System.Convert.ToInt32(values[0]) > 0;
            bool isDevicesValid = System.Convert.ToInt32(values[1]) > 0;

            Visibility sepVisibility = Visibility.Collapsed;

            // With four values the order is alarms, devices, access, edit mode. If the edit-mode
            // value is unset, the separator stays collapsed.
            if (values.Length == 4)
            {
                // Fourth value is "Is Edit Mode Enabled."
                if (values[3] != DependencyProperty.UnsetValue)
                {
                    // An unset access value counts as no access items instead of being converted.
                    bool isAccessValid = values[2] != DependencyProperty.UnsetValue && System.Convert.ToInt32(values[2]) > 0;
                    bool isEditModeEnabled = System.Convert.ToInt32(values[3]) > 0;

                    sepVisibility = ((isAlarmsValid || isDevicesValid || isAccessValid) && isEditModeEnabled)
                            ? Visibility.Visible : Visibility.Collapsed;
                }
            }
            else if (values.Length == 3)
            {
                // With three values the third is the edit-mode flag. Example: {2, 0, true} gives
                // Visible, while {2, 0, false} gives Collapsed.
                if (values[2] != DependencyProperty.UnsetValue)
                {
                    bool isEditModeEnabled = System.Convert.ToInt32(values[2]) > 0;

                    sepVisibility = ((isAlarmsValid || isDevicesValid) && isEditModeEnabled)
                            ? Visibility.Visible : Visibility.Collapsed;
                }
            }
            else
            {
                // Two values, or five or more, use this rule. Both the alarm count and the device
                // count must be positive, so {2, 0} gives Collapsed.
                sepVisibility = (isAlarmsValid && isDevicesValid) ? Visibility.Visible : Visibility.Collapsed;
            }

            return sepVisibility;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
