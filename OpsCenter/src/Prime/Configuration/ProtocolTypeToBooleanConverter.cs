/*
 * Converts between a flags-style ProtocolType and a set of check boxes, one per protocol level
 * passed as the converter parameter. When reading, a box is checked if the bound value contains
 * the parameter's flag. When writing, ticking a level yields that level plus the levels below it
 * in the order RTP, RTSP, TcpReflection, and unticking yields the level just below.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Dranetia.Phoenix.Interfaces.Streaming;

namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    public class ProtocolTypeToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-ProtocolType source yields UnsetValue, so the target falls back to its
            // default. A missing parameter leaves the target unchanged through DoNothing.
            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }
            ProtocolType? protocol = value as ProtocolType?;

            if (!protocol.HasValue)
            {
                return DependencyProperty.UnsetValue;
            }
            
            ProtocolType val = protocol.Value;

            ProtocolType? convertAgainst = parameter as ProtocolType?;

            if (!convertAgainst.HasValue)
            {
                return Binding.DoNothing;
            }
            ProtocolType p = convertAgainst.Value;
         
            // Example: value RTP|RTSP with parameter RTSP gives true.
            return val.HasFlag(p);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool? checkbox = value as bool?;
            ProtocolType? convertAgainst = parameter as ProtocolType?;

            if (!convertAgainst.HasValue)
            {
                return Binding.DoNothing;
            }

            ProtocolType p = convertAgainst.Value;
            // A null box state counts as unticked. Example: ticking the RTSP box writes RTP|RTSP
            // and unticking it writes RTP. Any parameter other than RTP or RTSP takes the last
            // branch in both cases.
            if (checkbox ?? false)
            {
                if (p == ProtocolType.RTP)
                {
                    return ProtocolType.RTP;
                }
                if (p == ProtocolType.RTSP)
                {
                    return ProtocolType.RTP | ProtocolType.RTSP;
                }
                return ProtocolType.RTP | ProtocolType.RTSP | ProtocolType.TcpReflection;
            }
            if (p == ProtocolType.RTP)
            {
                return ProtocolType.TCP;// this will cause no change to existing value
            }
            if (p == ProtocolType.RTSP)
            {
                return ProtocolType.RTP;
            }
            return ProtocolType.RTP | ProtocolType.RTSP;
        }
    }
}
