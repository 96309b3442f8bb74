/*
 * Turns a ServerConnectionBandwidth value into display text: the number followed by a localized
 * unit string. Any input that is not that enum, including null, gives "Unknown". So does any enum
 * value without a case. Converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DataTypes.Enum;

namespace Dranetia.Phoenix.UI.Login.Converters
{
    public class BandwidthToTextConverter : IValueConverter
    {
        #region Public Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The is test fails for null as well as for boxed values of other types.
            if (value is ServerConnectionBandwidth == false)
                return "Unknown";

            var bandwidth = (ServerConnectionBandwidth) value;

            switch (bandwidth)
            {
                // Each case pairs a number with a unit from PhoenixStrings; for example, _1G
                // becomes 1 followed by the Gbps string.
                case ServerConnectionBandwidth._512K:
                    return $"512 {PhoenixStrings.Kbps}";

                case ServerConnectionBandwidth._1M:
                    return $"1 {PhoenixStrings.Mbps}";

                case ServerConnectionBandwidth._5M:
                    return $"5 {PhoenixStrings.Mbps}";

                case ServerConnectionBandwidth._10M:
                    return $"10 {PhoenixStrings.Mbps}";

                case ServerConnectionBandwidth._50M:
                    return $"50 {PhoenixStrings.Mbps}";

                case ServerConnectionBandwidth._100M:
                    return $"100 {PhoenixStrings.Mbps}";

                case ServerConnectionBandwidth._1G:
                    return $"1 {PhoenixStrings.Gbps}";

                case ServerConnectionBandwidth._10G:
                    return $"10 {PhoenixStrings.Gbps}";

                default:
                    return "Unknown";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
