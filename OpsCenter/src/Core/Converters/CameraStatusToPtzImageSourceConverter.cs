/*
 * Maps a camera's PTZ status to one of two button images, the PTZ-active image when the status is
 * PTZ and the inactive image for anything else. Both images are looked up lazily in application
 * resources and cached in the converter instance.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Core.Converters
{
    class CameraStatusToPtzImageSourceConverter : IValueConverter
    {
        private ImageSource ptzActive;
        public ImageSource PtzActive
        {
            get
            {
                // The lookup is retried on each get until a value is cached; with no
                // Application.Current the getter returns null, and a missing key makes
                // FindResource throw.
                if (ptzActive == null && Application.Current != null)
                {
                    ptzActive = (ImageSource)Application.Current.FindResource("PtzActive");
                }
                return ptzActive;
            }
        }

        private ImageSource ptzInactive;
        public ImageSource PtzInactive
        {
            get
            {
                if (ptzInactive == null && Application.Current != null)
                {
                    ptzInactive = (ImageSource)Application.Current.FindResource("PtzInactive");
                }
                return ptzInactive;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // A non-null value that is not a CameraPtzStatus makes this cast throw.
                var newVal = (CameraPtzStatus)value;
                if (newVal == CameraPtzStatus.PTZ)
                {
                    return PtzActive;
                }

                return PtzInactive;
            }

            // A null status is shown as not in PTZ mode.
            return PtzInactive;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
