/*
 * Maps a VideoQuality to its localized tooltip text from PhoenixStrings. It covers the same six
 * values as the image converter.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DataTypes.Video;

namespace Dranetia.Phoenix.UI.Tab.Converters
{
    public class VideoQualityToTooltipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value makes this unboxing cast throw.
            switch ((VideoQuality) value)
            {
                case VideoQuality.NoVideo:
                    return PhoenixStrings.VideoQualityNoVideoTooltip;
                case VideoQuality.JpegThumbnail:
                    return PhoenixStrings.VideoQualityJpegThumbnailTooltip;
                case VideoQuality.JpegStreaming:
                    return PhoenixStrings.VideoQualityJpegStreamingTooltip;
                case VideoQuality.SecondaryStream:
                    return PhoenixStrings.VideoQualitySecondaryStreamTooltip;
                case VideoQuality.D1Stream:
                    return PhoenixStrings.VideoQualityD1StreamTooltip;
                case VideoQuality.SIFStream:
                    return PhoenixStrings.VideoQualitySIFStreamTooltip;
                // Unlisted qualities keep the existing tooltip, unlike the image converter, which
                // returns null.
                default:
                    return Binding.DoNothing;
            }
        }

        /// <summary>
        /// Throws, so only one-way bindings are supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
