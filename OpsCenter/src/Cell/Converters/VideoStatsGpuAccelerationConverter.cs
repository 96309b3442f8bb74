/*
 * Describes GPU acceleration from two bools, enabled and active, as one of three strings:
 * disabled, enabled and active, or enabled but inactive.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    public class VideoStatsGpuAccelerationConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length != 2)
            {
                throw new ArgumentException($"{nameof(VideoStatsGpuAccelerationConverter)} requires two value parameters.");
            }

            // value is in the form of { isEnabled, isActive }
            if (values.Any(p => p == DependencyProperty.UnsetValue))
            {
                // gpu acceleration values not available yet. bail.
                return Binding.DoNothing;
            }

            // Both casts are direct unboxing, so a null or non-bool value throws once it has
            // passed the UnsetValue check.
            var isGpuAccelerationEnabled = (bool) values[0];
            var isGpuAccelerationActive = (bool) values[1];

            // When acceleration is disabled, the active flag is ignored.
            if (!isGpuAccelerationEnabled)
            {
                return PhoenixStrings.VideoStatsGpuAccelerationDisabled;
            }

            if (isGpuAccelerationActive)
            {
                return PhoenixStrings.VideoStatsGpuAccelerationEnabledAndActive;
            }

            return PhoenixStrings.VideoStatsGpuAccelerationEnabledButInactive;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
