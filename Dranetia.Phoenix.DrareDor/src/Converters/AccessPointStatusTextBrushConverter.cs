/*
 * Chooses the text brush for an access point from a list of AccessStatus values, looking only at
 * the first entry. The three brushes are read from application resources once, when the type is
 * first used, so Application.Current and those keys must exist by then. The dictionary groups
 * statuses into alert, warning and normal colours. Input that is not a non-empty list, or whose
 * first status has no entry, falls back to the normal brush.
 */
using Dranetia.Phoenix.Common.Model;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    /// <summary>An access point status text brush converter.</summary>
    /// <seealso cref="T:System.Windows.Data.IValueConverter"/>
    internal class AccessPointStatusTextBrushConverter : IValueConverter
    {
        /// <summary>
        /// Read through an as-cast, so a missing key or a resource that is not a SolidColorBrush
        /// leaves the field null.
        /// </summary>
        private static readonly SolidColorBrush ALERT_BRUSH = Application.Current.Resources["ColorAlertC1Brush"] as SolidColorBrush;
        private static readonly SolidColorBrush WARNING_BRUSH = Application.Current.Resources["ColorMode3ABrush"] as SolidColorBrush;
        private static readonly SolidColorBrush NORMAL_BRUSH = Application.Current.Resources["ColorB1Brush"] as SolidColorBrush;

        /// <summary>
        /// A status added to AccessStatus without an entry here is drawn with NORMAL_BRUSH through
        /// the fallback in Convert.
        /// </summary>
        private static readonly Dictionary<AccessStatus, SolidColorBrush> Brushes = new Dictionary<AccessStatus, SolidColorBrush>
        {
            { AccessStatus.Fault, ALERT_BRUSH },
            { AccessStatus.Forced, ALERT_BRUSH },
            { AccessStatus.Propped, WARNING_BRUSH },
            { AccessStatus.Unknown, WARNING_BRUSH },
            { AccessStatus.Unlocked, WARNING_BRUSH },
            { AccessStatus.Closed, NORMAL_BRUSH },
            { AccessStatus.Locked, NORMAL_BRUSH },
            { AccessStatus.Open, NORMAL_BRUSH },
        };

        /// <summary>Converts a.</summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>An object.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is List<AccessStatus>)
            {
                var statuses = value as List<AccessStatus>;
                // Only statuses[0] decides the colour. For a list of { Propped, Fault } the
                // warning brush is returned even though the later Fault entry maps to the alert
                // brush.
                if (statuses.Count > 0 && Brushes.ContainsKey(statuses[0]))
                {
                    return Brushes[statuses[0]];
                }
            }
            return NORMAL_BRUSH;
        }

        /// <summary>Converts the back.</summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>An object.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
