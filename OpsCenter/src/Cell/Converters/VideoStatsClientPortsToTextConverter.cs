/*
 * Shows a video detail's client port range as min-max when a transport is set and both ports are
 * positive, and an unknown placeholder otherwise. A missing detail or URL leaves the target
 * unchanged.
 */
using System;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    public class VideoStatsClientPortsToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var videoDetail = value as VideoDetail;

            if (videoDetail == null || videoDetail.Url == null)
            {
                return Binding.DoNothing;
            }

            // Example: ports 5000 and 5001 with a transport give "5000-5001". A zero port or
            // Transport.None gives the placeholder.
            if (videoDetail.Transport != Transport.None && videoDetail.ClientPortMin > 0 && videoDetail.ClientPortMax > 0)
            {
                return $"{videoDetail.ClientPortMin}-{videoDetail.ClientPortMax}";
            }

            return PhoenixStrings.VideoStatsStreamInfoUnknown;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
