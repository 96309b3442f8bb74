/*
 * Two converters for setting displays. BoolToActiveInactiveConverter passes the localized active
 * and inactive labels to a shared boolean converter base. DeviceSettingsForegroundColorConverter
 * maps a license status string to a brush. It matches the string against two localized status
 * texts, ignoring letter case, and falls back to the normal brush.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    public sealed class BoolToActiveInactiveConverter : Common.Converters.BooleanConverter<string>
    {
        // ReSharper disable once MemberCanBePrivate.Global - Required for WPF classes to resolve the base constructor
        public BoolToActiveInactiveConverter()
            : base(PhoenixStrings.ActiveLabel, PhoenixStrings.InactiveLabel)
        {

        }
    }

    public class DeviceSettingsForegroundColorConverter : IValueConverter
    {
        /// <summary>
        /// These brushes are read from the application resources once, when the class is first
        /// used, so Application.Current must exist by then. A missing key or a resource that is not
        /// a SolidColorBrush yields null.
        /// </summary>
        private static readonly System.Windows.Media.SolidColorBrush ALERT_BRUSH = System.Windows.Application.Current.Resources["ColorAlertABrush"] as System.Windows.Media.SolidColorBrush;
        private static readonly System.Windows.Media.SolidColorBrush STATUS_BRUSH = System.Windows.Application.Current.Resources["ColorStatusABrush"] as System.Windows.Media.SolidColorBrush;
        private static readonly System.Windows.Media.SolidColorBrush NORMAL_BRUSH = System.Windows.Application.Current.Resources["ColorB1Brush"] as System.Windows.Media.SolidColorBrush;

        /// <summary>
        /// Keys are lowercased with the current culture, and lookups lowercase the input the same
        /// way, so a status that differs only in letter case still matches.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, SolidColorBrush> Brushes = new System.Collections.Generic.Dictionary<string, SolidColorBrush>
        {
            { PhoenixStrings.RequiresLicenseForUse.ToLower(), ALERT_BRUSH },
            { PhoenixStrings.LicensedAndAvailableForUse.ToLower(), STATUS_BRUSH }
        };

        /// <summary>
        /// Converts Software License status into a brush to be used for the setting
        /// </summary>
        /// <param name="value">Software License Status Value</param>
        /// <param name="targetType">Target Type</param>
        /// <param name="parameter">Not Used</param>
        /// <param name="culture">Culture Info</param>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                string statusString = value as string;
                // Non-string, empty or whitespace values, and statuses not in the map, all get the
                // normal brush.
                if (statusString != null && !String.IsNullOrWhiteSpace(statusString))
                {
                    string key = statusString.ToLower();
                    if (Brushes.ContainsKey(key))
                    {
                        return Brushes[key];
                    }
                }
            }
            return NORMAL_BRUSH;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
