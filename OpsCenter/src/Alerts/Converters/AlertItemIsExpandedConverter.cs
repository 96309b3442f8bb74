/*
 * Decides whether an alert row is shown expanded, from four bound values read by position: a
 * can-expand flag, a selected flag, a parent element and an event index. Expansion needs the
 * can-expand flag plus either selection or a true result from the parent's last-item test, and the
 * result comes back as a bool or as a Visibility.
 */
using Dranetia.Phoenix.Common.Extensions;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Alerts.Converters
{
    public class AlertItemIsExpandedConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var index = 0;
            // Bindings must supply the values in this order; the reads pass the defaults false,
            // false, null and 0.
            bool canExpand = values.ExtractValue<bool>(index++, false);
            bool isSelectedAlert = values.ExtractValue<bool>(index++, false);
            var parent = values.ExtractValue<DependencyObject>(index++, null);
            var eventIndex = values.ExtractValue<int>(index++, 0);

            var isExpanded = false;
            if (canExpand)
            {
                // The parent test is reached only for an unselected alert, and it is skipped when
                // the parent is null.
                if (isSelectedAlert)
                {
                    isExpanded = true;
                }
                else if (parent != null && parent.IsLastItemInItemsControl(eventIndex))
                {
                    isExpanded = true;
                }
            }

            // Visibility targets get Visible or Collapsed, so one converter serves both bool and
            // Visibility bindings.
            if (targetType == typeof(Visibility))
            {
                return isExpanded ? Visibility.Visible : Visibility.Collapsed;
            }

            return isExpanded;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
