/*
 * Picks the foreground brush for a tab header. Standard tabs with collaborative scope get the mode
 * brushes, and every other tab gets the shared active and inactive tab brushes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab.Converters
{
    public class TabForegroundColorConverter : IMultiValueConverter
    {
        /// <summary>
        /// These are static, so they are read from application resources once for the type. A
        /// missing key or a non-SolidColorBrush resource leaves a null brush, and that null is what
        /// Convert returns.
        /// </summary>
        private static SolidColorBrush CollaborativeBrush { get; set; } =
            Application.Current.Resources["ColorMode3ABrush"] as SolidColorBrush;

        private static SolidColorBrush InactiveCollaborativeBrush { get; set; } =
            Application.Current.Resources["ColorMode3B1Brush"] as SolidColorBrush;

        private static SolidColorBrush StandardTabForeground { get; set; } =
            Application.Current.Resources["TabActiveTabForegroundBrush"] as SolidColorBrush;

        private static SolidColorBrush InactiveTabForeground { get; set; } =
            Application.Current.Resources["TabInactiveTabForegroundBrush"] as SolidColorBrush;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly three values are required, although only the first two are read. Any other
            // count, or an unset value, keeps the current brush.
            if (values == null || values.Length != 3 || ReferenceEquals(values[0], DependencyProperty.UnsetValue) ||
                ReferenceEquals(values[1], DependencyProperty.UnsetValue))
            {
                return Binding.DoNothing;
            }
            // Wrong types also keep the current brush here, whereas the icon converter returns
            // null.
            if (!(values[0] is TabDefinitionModel) || !(values[1] is bool))
            {
                return Binding.DoNothing;
            }

            var tabModel = (TabDefinitionModel) values[0];
            var isActive = (bool) values[1];
            var tabScope = tabModel.TabScope;

            // For example, a Standard, Collaborative tab with isActive true gets
            // CollaborativeBrush; a Global or Investigation tab gets StandardTabForeground.
            if (tabModel.TabType == TabType.Standard && tabScope == TabScope.Collaborative)
            {
                if (!isActive) return InactiveCollaborativeBrush;
                return CollaborativeBrush;
            }

            if (!isActive) return InactiveTabForeground;
            return StandardTabForeground;
        }

        /// <summary>
        /// Throws, so only one-way bindings are supported.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
