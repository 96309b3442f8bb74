/*
 * Maps a device state to a status icon. Ok gives the OK icon and every other state gives the
 * warning icon. The two icons are loaded once from the application's resource dictionary into
 * static fields. All converter instances share them. Each icon is frozen when possible after
 * loading.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using VxMap.VxAPI.Models;
using DeviceState = Dranetia.Serenity.Enums.DeviceState;

namespace VxMap.UI.Converters
{
    public class DeviceStateToIconConverter : IValueConverter
    {
        /// <summary>
        /// Static, so the first load serves every instance of the converter.
        /// </summary>
        private static DrawingImage _onlineIcon;
        private static DrawingImage _offlineIcon;

        private static DrawingImage OnlineIcon
        {
            get
            {
                if (_onlineIcon == null)
                {
                    // Reads the application-level dictionary directly. The "as" cast yields null
                    // if the entry is not a DrawingImage.
                    _onlineIcon = Application.Current.Resources["OkStatusIcon"] as DrawingImage;
                    if (_onlineIcon.CanFreeze)
                    {
                        // A frozen drawing is immutable and can be shared across elements and
                        // threads.
                        _onlineIcon.Freeze();
                    }
                }

                return _onlineIcon;
            }
        }


        private static DrawingImage OfflineIcon
        {
            get
            {
                if (_offlineIcon == null)
                {
                    _offlineIcon = Application.Current.Resources["Warning16x14WarnAImage"] as DrawingImage;
                    if (_offlineIcon.CanFreeze)
                    {
                        _offlineIcon.Freeze();
                    }
                }

                return _offlineIcon;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed DeviceState. Any state other than Ok, not just an offline
            // one, gets the warning icon.
            if ((DeviceState)value != DeviceState.Ok)
            {
                return OfflineIcon;
            }

            return OnlineIcon;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
