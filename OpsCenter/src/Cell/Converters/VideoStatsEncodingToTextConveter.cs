/*
 * Turns a video detail's encoding into display text and appends the encoding profile in
 * parentheses when one is present. For example, H.264 with profile Main reads "H.264 (Main)".
 */
using System;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Tucson.Core;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    public class VideoStatsEncodingToTextConveter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var videoDetail = value as VideoDetail;

            if (videoDetail == null)
            {
                return Binding.DoNothing;
            }

            var encodingText = GetEncodingText(videoDetail.Encoding);
            var encodingProfile = videoDetail.EncodingProfile;

            // A null or empty profile returns the bare encoding text with no parentheses.
            if (string.IsNullOrEmpty(encodingProfile))
            {
                return encodingText;
            }

            return $"{encodingText} ({encodingProfile})";
        }

        /// <summary>
        /// Only four encodings get text. MPEG2 uses its enum name, and every other value maps to
        /// the unknown resource string.
        /// </summary>
        private string GetEncodingText(VideoEncoding encoding)
        {
            switch (encoding)
            {
                case VideoEncoding.H264:
                    return "H.264";
                case VideoEncoding.H265:
                    return "H.265";
                case VideoEncoding.MPEG4:
                    return "MPEG-4";
                case VideoEncoding.MPEG2:
                    return VideoEncoding.MPEG2.ToString();
                default:
                    return PhoenixStrings.VideoStatsEncodingUnknown;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
