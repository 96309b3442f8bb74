/*
 * Converts between WPF media colors and GDI+ drawing colors in both directions. Both methods check
 * the incoming type rather than the binding direction, so either one accepts either kind of color
 * and returns the other. All four channels are copied unchanged, alpha included.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Data;

namespace VxMap.UI.Converters
{
    /// <summary>
    /// https://docs.microsoft.com/en-us/dotnet/framework/wpf/graphics-multimedia/windows-media-color-structure
    /// </summary>
    public class MediaColorToDrawingColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is System.Windows.Media.Color mediaColor)
            {
                // Both structures use byte channels, so the copy needs no scaling. For example, A
                // 128, R 255, G 0, B 0 stays 128, 255, 0, 0.
                return Color.FromArgb(mediaColor.A, mediaColor.R, mediaColor.G, mediaColor.B);
            }

            if (value is System.Drawing.Color drawingColor)
            {
                return System.Windows.Media.Color.FromArgb(drawingColor.A, drawingColor.R, drawingColor.G, drawingColor.B);
            }

            // For anything that is not a color, this leaves the binding target unchanged instead
            // of setting a wrong value.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is System.Drawing.Color drawingColor)
            {
                return System.Windows.Media.Color.FromArgb(drawingColor.A, drawingColor.R, drawingColor.G, drawingColor.B);
            }

            if (value is System.Windows.Media.Color mediaColor)
            {
                return System.Drawing.Color.FromArgb(mediaColor.A, mediaColor.R, mediaColor.G, mediaColor.B);
            }

            return Binding.DoNothing;
        }
    }
}
