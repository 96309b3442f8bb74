/*
 * Converts a device status string to an icon for WPF binding, one way only. The two icons are
 * looked up in the application resources on first use, frozen when possible, and cached in static
 * fields shared by every converter instance.
 */
using System.Windows.Data;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    public class DeviceStateIconConverter : IValueConverter
    {
        private static System.Windows.Media.DrawingImage _onlineIcon;
        private static System.Windows.Media.DrawingImage _offlineIcon;

        private static System.Windows.Media.DrawingImage OnlineIcon
        {
            get
            {
                // The lookup waits until first use so that it runs against the application's
                // resources as they are at that point; freezing makes the shared DrawingImage
                // read-only so one instance can serve every binding.
                if (_onlineIcon == null)
                {
                    _onlineIcon = System.Windows.Application.Current.Resources["OkStatusIcon"] as System.Windows.Media.DrawingImage;
                    if (_onlineIcon.CanFreeze)
                        _onlineIcon.Freeze();
                }

                return _onlineIcon;
            }
        }

        private static System.Windows.Media.DrawingImage OfflineIcon
        {
            get
            {
                if (_offlineIcon == null)
                {
                    _offlineIcon = System.Windows.Application.Current.Resources["Warning16x14WarnAImage"] as System.Windows.Media.DrawingImage;
                    if (_offlineIcon.CanFreeze)
                        _offlineIcon.Freeze();
                }

                return _offlineIcon;
            }
        }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Matching ignores case: "ONLINE" gives the online icon and "offline" gives the
            // warning icon, while null, empty, non-string or any other status gives null.
            string statusString = value as string;

            if (!string.IsNullOrEmpty(statusString))
            {
                if (statusString.ToLowerInvariant() == "Online".ToLower())
                    return OnlineIcon;
                else if (statusString.ToLowerInvariant() == "Offline".ToLowerInvariant())
                    return OfflineIcon;
            }
            return null;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the status-to-icon direction is supported.
            throw new System.NotImplementedException();
        }
    }
}
