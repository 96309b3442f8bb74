/*
 * Picks a WPF image resource for a NotificationType value bound in the UI. Convert first loads a
 * placeholder image, then tries to replace it with the image that matches the type. GetImage
 * changes its ref argument only when the lookup returns an ImageSource, so a failed lookup keeps
 * the earlier image.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Dranetia.Phoenix.DrareDor.Converters
{
    public enum NotificationType
    {
        [Description("All")]
        ALL = 0,
        [Description("No Notification")]
        NONE = 1,
        [Description("Pop-Up Banner")]
        BANNER = 2,
        [Description("Pop-Up Banner; Requires Acknowledgement")]
        BANNER_REQUIRING_ACKNOWLEDGEMENT = 3,
        [Description("No Pop-Up Banner; Requires Acknowledgement")]
        ACKNOWLEDGEMENT = 4
    }

    internal class NotificationTypeToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ImageSource image = null;
            GetImage(ref image, "ThumbnailUnavailableImage");

            if (value != null)
            {
                // Unboxing throws if value is not a boxed NotificationType or int.
                NotificationType type = (NotificationType)value;

                // ALL and undefined values have no case, so they keep the placeholder, or null if
                // that lookup also failed.
                switch (type)
                {
                    case NotificationType.NONE:
                        GetImage(ref image, "NotifyNoBanner");
                        break;
                    case NotificationType.ACKNOWLEDGEMENT:
                        GetImage(ref image, "NotifyFootBanner36x28B1Image");
                        break;
                    case NotificationType.BANNER_REQUIRING_ACKNOWLEDGEMENT:
                        GetImage(ref image, "NotifyBannerAck");
                        break;
                    case NotificationType.BANNER:
                        GetImage(ref image, "NotifyBanner");
                        break;
                }
            }

            return image;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back throws, so only one-way bindings can use this converter.
            throw new NotImplementedException();
        }

        private void GetImage(ref ImageSource imageSource, string resourceKey)
        {
            // The result is null when there is no current Application or the resource is not an
            // ImageSource.
            ImageSource s = Application.Current?.FindResource(resourceKey) as ImageSource;
            if (s != null)
                imageSource = s;
        }
    }
}
