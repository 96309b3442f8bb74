/*
 * Chooses a video cell's data template from three bound values: the grid definition, a
 * shared-content flag and an active-cell flag. The active cell always gets the full template.
 * Otherwise the 20x20, 40x40 and 50x50 layouts get the high-density template, shared content gets
 * the full one, and everything else gets the minimal one.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Cell
{
    public class VideoCellDataTemplateConverter : IMultiValueConverter
    {
        public DataTemplate HighDensityTemplate { get; set; }
        public DataTemplate MinimalTemplate { get; set; }
        public DataTemplate FullTemplate { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A wrong value count or any unset value leaves the target unchanged instead of
            // failing a cast.
            if (values.Length != 3 ||
                values[0] == DependencyProperty.UnsetValue ||
                values[1] == DependencyProperty.UnsetValue ||
                values[2] == DependencyProperty.UnsetValue)
            {
                return Binding.DoNothing;
            }

            var gridType = ((Serenity.Interfaces.Custom.ISerCellGridDefinition) values[0]).ID;
            var isContentShared = (bool) values[1];
            var isActiveCell = (bool) values[2];

            if (isActiveCell)
            {
                return FullTemplate;
            }

            // The definition's ID is a string, so it is compared with each layout's name.
            if (gridType == Serenity.Interfaces.Custom.LayoutType.Grid20x20.ToString() ||
                gridType == Serenity.Interfaces.Custom.LayoutType.Grid40x40.ToString() ||
                gridType == Serenity.Interfaces.Custom.LayoutType.Grid50x50.ToString())
            {
                return HighDensityTemplate;
            }

            if (isContentShared)
            {
                return FullTemplate;
            }
            return MinimalTemplate;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
