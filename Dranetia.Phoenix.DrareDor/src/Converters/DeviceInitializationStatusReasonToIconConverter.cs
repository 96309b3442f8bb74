/*
 * Picks the icon that explains why the selected devices are not initialized. Convert takes the
 * selection as an IList<ICanConfig> and tests it with the AreAllDevicesUnsupported and
 * AreAllDevicesTrulyUnknown extensions, in that order. It then looks up the chosen image name
 * through an IAppResourceHelper. The parameterless constructor builds its own AppResourceHelper,
 * and the other constructor takes one from the caller.
 */
using Dranetia.Phoenix.Common.Util;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Dranetia.Phoenix.DrareDor.Extensions;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    /// <summary>
    /// Converts an <see cref="IList{ICanConfig}"/> to an icon for why a device is not initialized
    /// </summary>
    public class DeviceInitializationStatusReasonToIconConverter : IValueConverter
    {
        private readonly IAppResourceHelper _iconHelper;
        private readonly string _warningIconName = "Warning26x24WarnAImage";
        private readonly string _unsupportedIconName = "Denied16x16AlertAImage";
        private readonly string _truelyUnknownIconName = "DeviceUnknown36x36Mode3AImage";

        public DeviceInitializationStatusReasonToIconConverter(IAppResourceHelper iconHelper)
        {
            _iconHelper = iconHelper;
        }

        public DeviceInitializationStatusReasonToIconConverter()
        {
            _iconHelper = new AppResourceHelper();
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any other value, including null, returns Binding.DoNothing, so the bound icon is
            // left unchanged.
            if (!(value is IList<ICanConfig> devices))
            {
                return Binding.DoNothing;
            }

            ImageSource icon;
            // The unsupported check runs first, so a selection that meets both checks gets the
            // denied icon. A selection that meets neither check gets the warning icon.
            if (devices.AreAllDevicesUnsupported())
            {
                icon = _iconHelper.GetImage(_unsupportedIconName);
            }
            else if (devices.AreAllDevicesTrulyUnknown())
            {
                icon = _iconHelper.GetImage(_truelyUnknownIconName);
            }
            else
            {
                icon = _iconHelper.GetImage(_warningIconName);
            }

            return icon;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
