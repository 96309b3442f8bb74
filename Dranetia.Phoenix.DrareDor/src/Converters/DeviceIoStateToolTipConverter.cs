/*
 * Produces the localized active or inactive tooltip for an alarm or relay state enum, looked up in
 * the binding's culture.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models.Interface;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    class DeviceIoStateToolTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            // Non-enum values leave the tooltip unchanged. An enum of any other type reaches the
            // inactive text, because isActive stays false.
            if (value == null || !(value is Enum))
            {
                return Binding.DoNothing;
            }

            bool isActive = false;

            // Only the Active member of AlarmState or RelayState counts as active. Every other
            // member of either enum gets the inactive tooltip.
            if (value is AlarmState)
            {
                isActive = ((AlarmState)value == AlarmState.Active);
            }
            else if (value is RelayState)
            {
                isActive = ((RelayState)value == RelayState.Active);
            }

            if (!isActive)
            {
                // ResourceManager.GetString with the passed culture follows the binding's culture
                // rather than the current UI culture used by the typed properties.
                return PhoenixStrings.ResourceManager.GetString("InactiveStatusTooltip", cultureInfo);
            }

            return PhoenixStrings.ResourceManager.GetString("ActiveStatusTooltip", cultureInfo);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
