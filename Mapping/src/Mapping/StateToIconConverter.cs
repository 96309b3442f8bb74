/*
 * Maps a nullable bool to a status image from Images.xaml: true gives the ok icon, false the
 * not-ok icon, and null the caution icon.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Mapping
{
    public class StateToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // A non-null value that is not a bool throws InvalidCastException here.
            bool? status = value != null ? (bool)value : (bool?)null;
            DrawingImage imgIcon = new DrawingImage();
            // The dictionary is loaded again on every call.
            ResourceDictionary myDictionary = Application.LoadComponent(new Uri("/Mapping;component/Resources/Images.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
            if (status != null)
            {
                if (status == true)
                {
                    imgIcon = myDictionary["status-ok-lg"] as DrawingImage;
                }
                else
                {
                    imgIcon = myDictionary["status-not-ok-lg"] as DrawingImage;
                }
            }
            else
            {
                imgIcon = myDictionary["status-caution-lg"] as DrawingImage;
            }
            return imgIcon;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
