using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    /// <summary>
    /// Converts the <see cref="VideoDetail.Transport"/>s to user displayable text.
    /// </summary>
    public class VideoStatsTransportToTextConverter : IValueConverter
    {
        /// <summary>
        /// Converts the value of the given VideoDetail to a user friendly representation.
        /// </summary>
        /// <param name="value">The VideoDetail.</param>
        /// <param name="targetType">The type of the target.</param>
        /// <param name="parameter">The converter parameter.</param>
        /// <param name="culture">The culture to use during conversion.</param>
        /// <returns>
        /// Returns a user friendly string from the protocol's description.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value or a detail without a Url gives the localized unknown text rather than
            // an empty label.
            VideoDetail info = value as VideoDetail;
            if (info == null || info.Url == null)
            {
                return PhoenixStrings.VideoStatsTransportUnknown;
            }

            // The Url scheme, upper-cased, leads the text, so an rtsp source reads as RTSP even
            // when no transport is appended.
            StringBuilder output = new StringBuilder(info.Url.Scheme.ToUpper());
            var transprot = info.Transport;

            // The transport description is appended only when the binding parameter converts to
            // true, so one converter serves both the short and the long label; a null parameter
            // converts to false.
            if (transprot != Transport.Unknown && System.Convert.ToBoolean(parameter))
            {
                string description = transprot.GetDescription();
                output.Append($" {description}");
            }

            return output.ToString();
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
