/*
 * Picks an access-point icon for a WPF binding from a DeviceState. Online gives the online access
 * icon and any other state gives the offline icon. Null or unset input leaves the target
 * unchanged. A failing cast or image lookup is logged as a warning and also leaves the target
 * unchanged.
 */
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Util;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    public class AccessPointIconConverter : IValueConverter
    {
        private readonly IAppResourceHelper _iconHelper;

        public AccessPointIconConverter()
        {
            _iconHelper = new AppResourceHelper();
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value == null)
                {
                    return Binding.DoNothing;
                }

                // Without this check the DeviceState cast below would throw on UnsetValue, and the
                // catch would log a warning for an ordinary unresolved binding.
                if (value == DependencyProperty.UnsetValue)
                {
                    return Binding.DoNothing;
                }
                if ((DeviceState)value == DeviceState.Online)
                {
                    return _iconHelper.GetImage("DeviceAccess18x18C1");
                }

                return _iconHelper.GetImage("DeviceAccessOffline18x18C1");

            }
            catch (Exception ex)
            {
                Log.WarnException(ex, "AccessPoint icon conversion failed");
                return Binding.DoNothing;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
