using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.UI.Tucson.Core;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    /// <summary>
    /// Converts the <see cref="VideoDetail.Url"/>s to user displayable text.
    /// </summary>
    public class VideoStatsUriToTextConverter : IValueConverter
    {
        /// <summary>
        /// Converts the value of the given Uri to a user friendly representation.
        /// </summary>
        /// <param name="value">The VideoDetail.</param>
        /// <param name="targetType">The type of the target.</param>
        /// <param name="parameter">The converter parameter.</param>
        /// <param name="culture">The culture to use during conversion.</param>
        /// <returns>
        /// Returns a user friendly string from the uri.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The same unknown rule as the transport converter applies, but with the
            // source-specific text.
            VideoDetail info = value as VideoDetail;
            if (info == null || info.Url == null)
            {
                return PhoenixStrings.VideoStatsSourceUnknown;
            }

            Uri uri = info.Url;
            if (uri == null)
            {
                return string.Empty;
            }

            // For a file source only the last path segment, the file name, is shown; for anything
            // else only the host is shown, so ports, paths and credentials in the Url never reach
            // the label.
            if (uri.IsFile)
            {
                return uri.Segments.Last();
            }

            return uri.Host;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
