/*
 * Formats an integer bandwidth reading as whole Gbps, Mbps or Kbps text for display. The input is
 * treated as Kbps. It can be scaled first by a numeric converter parameter, and any value that is
 * not a boxed int shows the localized Unknown string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    public class BandwidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // With no parameter the factor is 1. Otherwise the parameter is converted with
            // Convert.ToInt32, so a XAML string such as "8" becomes 8.
            var multiple = parameter == null ? 1 : System.Convert.ToInt32(parameter);
            // The 'as int?' test only accepts a boxed int. A long, double or string becomes null
            // and so shows Unknown.
            int? val = value as int?;

            if (val == null )
            {
                return PhoenixStrings.Unknown;
            }

            // Example: with value 250 and parameter "8", bitrate is 2000, which passes the Mbps
            // check and displays "2 Mbps".
            int? bitrate = val * multiple;

            // Integer division truncates, so 1500 shows "1 Mbps" and 2500000 shows "2 Gbps". Zero
            // and negative results fall through to the Kbps branch unchanged.
            if (bitrate >= 1000000)
            {
                return string.Format("{0} {1}", bitrate / 1000000, PhoenixStrings.Gbps);
            }
            else if (bitrate >= 1000)
            {
                return string.Format("{0} {1}", bitrate / 1000, PhoenixStrings.Mbps);
            }
            else
            {
                return string.Format("{0} {1}", bitrate, PhoenixStrings.Kbps);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
