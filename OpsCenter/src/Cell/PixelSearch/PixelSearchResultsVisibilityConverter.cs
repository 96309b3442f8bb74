/*
 * Maps a pixel search operation to the visibility of a no-results element. The element is visible
 * only once the operation has completed with an empty clip list. Inverted swaps the two outcomes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.DataTypes.Enum;

namespace Dranetia.Phoenix.UI.Cell.PixelSearch
{
    public class PixelSearchResultsVisibilityConverter : IValueConverter
    {
        public bool Inverted { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other value, null included, collapses the element whatever Inverted is.
            if (!(value is PixelSearchOperation operation))
            {
                return Visibility.Collapsed;
            }

            // Completed, but no clips found
            if (operation.Status == OperationStatus.Completed && !operation.Clips.Any())
            {
                return Inverted ? Visibility.Collapsed : Visibility.Visible;
            }

            // Running, failed or non-empty operations land here: Collapsed normally, Visible when
            // inverted.
            return Inverted ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
