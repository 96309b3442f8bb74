/*
 * Formats framerates for the stats display from two values: a video detail holding the configured
 * rate and a framerates object holding the decoded and rendered rates. DisplayMode, settable from
 * XAML, chooses between a rendered-only label such as "25fps" and a full "configured, decoded,
 * rendered" list. When either object is missing, its slot shows the calculating text while the
 * rest still shows.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Tucson.Core;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    public class VideoStatsFrameratesToTextConverter : IMultiValueConverter
    {
        /// <summary>
        /// Defaults to RenderedOnly, in which values[0] is never read.
        /// </summary>
        public VideoStatsFrameratesDisplayMode DisplayMode { get; set; } = VideoStatsFrameratesDisplayMode.RenderedOnly;

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length != 2)
            {
                throw new ArgumentException($"{nameof(VideoStatsFrameratesToTextConverter)} requires two value parameters.");
            }

            // value is in the form of {configured, rendered} 
            if (values.Any(p => p == DependencyProperty.UnsetValue))
            {
                // framerates not available yet. bail.
                return Binding.DoNothing;
            }

            // Example in All mode: configured 30, decoded 29.97 and rendered 29.5 give "30, 29.97,
            // 29.5".
            if (DisplayMode == VideoStatsFrameratesDisplayMode.All)
            {
                var configuredFramerate = GetConfiguredFrameRate(values[0]);
                var framerates = GetFrameRates(values[1]);
                return $"{configuredFramerate}, {framerates}";
            }
            return GetFrameRates(values[1]);
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Configured framerate is the underlying stream's configuration, unavailable from ISerDataModel. 
        /// </summary>
        private string GetConfiguredFrameRate(object value)
        {
            var streamDetail = value as VideoDetail;
            // Returning Calculating string here so that decoded information is able to show.
            if (streamDetail == null)
            {
                return PhoenixStrings.VideoStatsFramerateCalculating;
            }
            // The 0.## format drops trailing zeros, so 30.0 shows as 30 and 29.971 as 29.97.
            return $"{streamDetail.FrameRate:0.##}";
        }

        private string GetFrameRates(object value)
        {
            var framerates = value as Framerates;
            // Returning Calculating string here so that decoded information is able to show.
            if (framerates == null)
            {
                return PhoenixStrings.VideoStatsFramerateCalculating;
            }

            // DisplayMode is read again here, so in All mode only the two numbers come back,
            // without the fps suffix.
            if (DisplayMode == VideoStatsFrameratesDisplayMode.All)
            {
                return $"{framerates.DecodedFramerate:0.##}, {framerates.RenderedFramerate:0.##}";
            }
            return $"{framerates.RenderedFramerate:0.##}fps";
        }
    }
}
