/*
 * A WPF value converter that turns a custom video resolution value into a caption. Each of the
 * four listed resolutions becomes its width as text, and any other value gets a localized prompt
 * label. Conversion runs one way only; on an exception it logs and returns Binding.DoNothing, so
 * the bound caption stays as it was.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.AnalyticEngine
{
    public class CustomVideoResolutionTypeToCaptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // A null or non-enum value throws on this cast and lands in the catch block
                // instead of reaching the default label.
                switch ((CustomVideoResolutionType)value)
                {
                    case CustomVideoResolutionType.ANALYSIS_RESOLUTION_640:
                        return $"{640}";

                    case CustomVideoResolutionType.ANALYSIS_RESOLUTION_800:
                        return $"{800}";

                    case CustomVideoResolutionType.ANALYSIS_RESOLUTION_1280:
                        return $"{1280}";

                    case CustomVideoResolutionType.ANALYSIS_RESOLUTION_2048:
                        return $"{2048}";

                    default:
                        return PhoenixStrings.AnalysisResolutionChooseOneLabel ?? "";
                }
            }
            catch (Exception ex)
            {
                Dranetia.Phoenix.Common.Logging.Log.DebugException(ex);
            }
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
