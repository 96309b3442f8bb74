using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Dranetia.Phoenix.UI.Alerts.Converters
{
    /// <summary>
    /// Converts a situation type to its image: the alarm alert image of the merged theme (no situation type has
    /// artwork of its own). Without an application there is no image (null).
    /// </summary>
    public class SituationTypeToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            Application.Current == null ? null : FindAlertImage();

        private static ImageSource FindAlertImage() => Application.Current.TryFindResource("Alarm18x18AlertAImage") as ImageSource;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
