/*
 * Decides whether the edit button for a device setting group is shown. It is visible only for an
 * editable DeviceSettingGroupModel with at least one child setting.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    public class DNNAnalyticsSettingGroupToEditButtonVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null ChildSettings counts as empty, so the button collapses. Any other value type
            // also collapses it.
            if (value is DeviceSettingGroupModel group && group.IsEditable && (group.ChildSettings?.Any() ?? false))
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
