/*
 * Turns a bound ISerDataSource into display text, optionally as "System / Name"; any other or null
 * value yields null.
 */
using System;
using System.Windows.Data;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    public class CallUpCameraDisplayConverter : IValueConverter
    {
        public bool ShowSystemName { get; set; } //If True, the name is prefixed with the system name
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var cameraData = value as ISerDataSource;
            if (ShowSystemName)
            {
                // An empty or missing system name falls back to the bare name, so the text never
                // starts with a dangling " / ".
                if (!string.IsNullOrEmpty(cameraData?.SystemName))
                    return $"{cameraData?.SystemName} / {cameraData?.Name}";
            }
            return cameraData?.Name;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
