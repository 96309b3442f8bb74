/*
 * One-way WPF value converter that turns a map type selection into the localized header text for
 * the matching add-map dialog; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Converters
{
    public class MapTypeToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The direct cast throws if the binding supplies null or a value of another type, so
            // only MapTypeSelectionOption values may be bound here.
            MapTypeSelectionOption mapType = (MapTypeSelectionOption)value;

            switch (mapType)
            {
                case MapTypeSelectionOption.Dwg:
                    return PhoenixStrings.AddDwgMapDialogHeader;
                case MapTypeSelectionOption.Raster:
                    return PhoenixStrings.AddRasterMapDialogHeader;
                case MapTypeSelectionOption.EsriWorldMap:
                    return PhoenixStrings.AddWorldMapDialogHeader;
                // Any other enum value, including an undefined numeric one, throws rather than
                // returning empty header text.
                default:
                    throw new ArgumentOutOfRangeException($"Header not defined for {mapType}");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Two-way bindings to this converter throw here, so it suits one-way bindings only.
            throw new NotSupportedException();
        }
    }
}
