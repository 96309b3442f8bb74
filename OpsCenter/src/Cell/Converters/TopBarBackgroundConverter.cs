/*
 * Chooses the top bar background. It is the shared overlay brush when the overlay is enabled or
 * the bar is expanded or pinned, and transparent otherwise.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    public class TopBarBackgroundConverter : IMultiValueConverter
    {
        /// <summary>
        /// Resolved once, when the type is first initialised, so Application.Current must exist and
        /// hold this key by then. FindResource throws if the key is missing.
        /// </summary>
        private static readonly Brush OVERLAY_BACKGROUND_BRUSH = (Brush) Application.Current.FindResource("TopOverlayBarBackgroundBrush");

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only UnsetValue is filtered. values[0] and values[1] are then unboxed as bool, so a
            // null or non-bool value throws.
            if (values.Any(val => val == DependencyProperty.UnsetValue))
            {
                return Binding.DoNothing;
            }

            var isOverlayEnabled = (bool) values[0];
            var isExpandedOrPinned = (bool) values[1];

            if (isOverlayEnabled)
            {
                // When enabled, the overlay stays fully visible.
                return OVERLAY_BACKGROUND_BRUSH;
            }
            if (!isExpandedOrPinned)
            {
                // When disabled, the overlay is only visible when mouse is over the control or when topbar is pinned.
                return Brushes.Transparent;
            }

            return OVERLAY_BACKGROUND_BRUSH;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
