/*
 * Chooses the Digital PTZ button image from two bound values, the camera's PTZ status and its
 * streaming device type, with the converter parameter selecting the normal or hover variant.
 * Panoramic and IrisImmersive devices get the immersive images, every other device type the
 * digital PTZ images. The four images are loaded lazily from application resources on first use
 * and cached in the instance.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Dranetia.Phoenix.Interfaces.Devices;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Core.Converters
{
    class CameraToDigitalPtzImageSourceConverter : IMultiValueConverter
    {
        private ImageSource ptzDigitalActive;
        public ImageSource PtzDigitalActive
        {
            get
            {
                if (ptzDigitalActive == null && Application.Current != null)
                {
                    // Each getter retries FindResource until a value is cached; while
                    // Application.Current is null it returns null, and a missing key makes
                    // FindResource throw.
                    ptzDigitalActive = (ImageSource)Application.Current.FindResource("PtzDigitalActive");
                }
                return ptzDigitalActive;
            }
        }

        private ImageSource ptzDigitalInactive;
        public ImageSource PtzDigitalInactive
        {
            get
            {
                if (ptzDigitalInactive == null && Application.Current != null)
                {
                    ptzDigitalInactive = (ImageSource)Application.Current.FindResource("PtzDigitalInactive");
                }
                return ptzDigitalInactive;
            }
        }

        private ImageSource ptzImmersiveActive;
        public ImageSource PtzImmersiveActive
        {
            get
            {
                if (ptzImmersiveActive == null && Application.Current != null)
                {
                    ptzImmersiveActive = (ImageSource)Application.Current.FindResource("DevicePano16x16Mode2AImage");
                }
                return ptzImmersiveActive;
            }
        }

        private ImageSource ptzImmersiveInactive;
        public ImageSource PtzImmersiveInactive
        {
            get
            {
                if (ptzImmersiveInactive == null && Application.Current != null)
                {
                    ptzImmersiveInactive = (ImageSource)Application.Current.FindResource("ImmersiveOnlineCamera");
                }
                return ptzImmersiveInactive;
            }
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly two values are required, status first and device type second; an unset value
            // means a binding has no data yet, and DoNothing keeps the current image until it
            // arrives.
            if (values == null || parameter == null || values.Length != 2 || values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return Binding.DoNothing;
            }

            // Set values of other types make these casts throw.
            var newVal = (CameraPtzStatus)values[0];
            var deviceType = (StreamingDeviceType)values[1];
            // The parameter is compared by its string form, so a string or any object whose
            // ToString gives NormalImage or HoverImage works; any other parameter returns
            // DoNothing.
            if (parameter.ToString() == "NormalImage")
            {
                if (deviceType == StreamingDeviceType.Panoramic || deviceType == StreamingDeviceType.IrisImmersive)
                {
                    // Only DigitalPTZ shows the active image; PTZ or any other status shows the
                    // inactive one. Example: a Panoramic device in DigitalPTZ gets
                    // PtzImmersiveActive.
                    return newVal == CameraPtzStatus.DigitalPTZ ? PtzImmersiveActive : PtzImmersiveInactive;
                }
                else
                {
                    return newVal == CameraPtzStatus.DigitalPTZ ? PtzDigitalActive : PtzDigitalInactive;
                }
            }
            else if (parameter.ToString() == "HoverImage")
            {
                // The hover variant ignores the status and always shows the inactive image of the
                // device family.
                if (deviceType == StreamingDeviceType.Panoramic || deviceType == StreamingDeviceType.IrisImmersive)
                    return PtzImmersiveInactive;
                else
                return PtzDigitalInactive;
            }
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
