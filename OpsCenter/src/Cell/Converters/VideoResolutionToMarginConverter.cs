/*
 * Computes the margin that centres video of a given resolution inside an area while keeping its
 * aspect ratio. The inputs are stream info, area width and height, an actual size used when the
 * stream reports no resolution, and an optional fifth aspect-ratio mode. FitWindow mode, zero
 * resolutions or unusable inputs give a zero margin.
 */
using System;
using System.Windows;
using System.Windows.Data;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    public class VideoResolutionToMarginConverter : IMultiValueConverter
    {
        private static readonly Thickness DEFAULT_MARGIN = new Thickness(0);

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The stream info must be non-null because its resolution is read below. The other
            // three inputs only need to be set.
            if (values.Length < 4 || values[0] == DependencyProperty.UnsetValue || values[0] == null ||
                values[1] == DependencyProperty.UnsetValue || values[2] == DependencyProperty.UnsetValue ||
                values[3] == DependencyProperty.UnsetValue)
            {
                return DEFAULT_MARGIN;
            }

            var index = 0;
            var streamInfo = (ISerDataInterface) values[index++];
            var width = (double) values[index++];
            var height = (double) values[index++];
            var actualSize = (Size) values[index++];
            var resolutionX = streamInfo.XResolution ?? actualSize.Width;
            var resolutionY = streamInfo.YResolution ?? actualSize.Height;
            // The optional fifth value is read through ExtractValue at index 4, with FitToArea
            // passed as the fallback.
            var aspectRatioMode = values.ExtractValue(index++, VideoAspectRatioMode.FitToArea);

            // Prevents division by zero in the ratios below.
            if (resolutionX == 0 || resolutionY == 0)
            {
                return DEFAULT_MARGIN;
            }

            if (aspectRatioMode == VideoAspectRatioMode.FitWindow)
            {
                return DEFAULT_MARGIN;
            }

            // Example: 1920x1080 in a 1000x400 area gives displayWidth 1920*400/1080 ≈ 711.1, so
            // about 144.4 on each side.
            var displayWidth = resolutionX*height/resolutionY;
            var horizontalMargin = (width - displayWidth)/2;
            if (horizontalMargin > 0)
            {
                return new Thickness(horizontalMargin, 0, horizontalMargin, 0);
            }

            // otherwise the video is letterboxed, so determine the margin above and below
            var displayHeight = width*resolutionY/resolutionX;
            // Example: 1920x1080 in a 400x400 area has a negative horizontal margin. Then
            // displayHeight is 400*1080/1920 = 225, leaving 87.5 above and below.
            var verticalMargin = (height - displayHeight)/2;
            if (verticalMargin > 0)
            {
                return new Thickness(0, verticalMargin, 0, verticalMargin);
            }

            // Reached when the video's aspect ratio matches the area exactly.
            return DEFAULT_MARGIN;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
