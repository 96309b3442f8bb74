using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    /// <summary>
    /// Converts the <see cref="StorageSource"/> to user displayable text.
    /// </summary>
    public class DataStorageStringConverter : IValueConverter
    {
        /// <summary>
        /// Converts the value of the given StorageSource to a user friendly representation.
        /// </summary>
        /// <param name="value">The Storage Property.</param>
        /// <param name="targetType">The type of the target.</param>
        /// <param name="parameter">The converter parameter.</param>
        /// <param name="culture">The culture to use during conversion.</param>
        /// <returns>
        /// Returns a user friendly string.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the four named sources have text; any other StorageSource or non-enum value
            // yields null, which leaves the bound text empty.
            if (value is StorageSource)
            {
                var status = (StorageSource) value;
                if (status == StorageSource.IngestedVideo)
                {
                    return PhoenixStrings.DownloadedFromCameraItem;
                }
                else if (status == StorageSource.EdgeVideo)
                {
                    return PhoenixStrings.AvailableFromCameraItem;
                }
                else if (status == StorageSource.Recorded)
                {
                    return PhoenixStrings.DefaultRecordedFootageItem;
                }
                else if (status == StorageSource.All)
                {
                    return PhoenixStrings.AllRecordedItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Converts a user friendly string back to its StorageSource.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is the reverse of Convert and relies on the same four localized strings, so
            // both methods must change together, and the strings must stay distinct from each
            // other.
            if (value is string)
            {
                if (Equals(value, PhoenixStrings.DownloadedFromCameraItem))
                {
                    return StorageSource.IngestedVideo;
                }
                else if (Equals(value, PhoenixStrings.AvailableFromCameraItem))
                {
                    return StorageSource.EdgeVideo;
                }
                else if (Equals(value, PhoenixStrings.DefaultRecordedFootageItem))
                {
                    return StorageSource.Recorded;
                }
                else if (Equals(value, PhoenixStrings.AllRecordedItem))
                {
                    return StorageSource.All;
                }
            }

            // Any unmatched or non-string value maps to Unknown rather than null, so the source
            // property always receives a valid enum value.
            return StorageSource.Unknown;
        }
    }
}
