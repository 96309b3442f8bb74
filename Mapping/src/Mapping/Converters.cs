/*
 * Turns bound view-model values into icons and visibility settings for WPF bindings. The image
 * converters look up DrawingImage resources by key in this assembly's Images.xaml dictionary. They
 * choose the key from a camera's type and state, from a status model, or from a popup arrow's Dock
 * side. The visibility converters map null or empty values, or a camera's video protocols, to
 * Visibility. A Visibility passed as the converter parameter replaces the default for the negative
 * case. Each converter works one way only, since every ConvertBack throws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Mapping.Serenity;

namespace Mapping
{
    #region To Convert Camera Values To An Image
    /// <summary>
    /// This converter can be used to convert values into an image
    /// </summary>
    public class CameraToDrawingImageConverter : IMultiValueConverter
    {
        /// <summary>
        /// Loaded once when the converter instance is constructed and reused by every Convert call;
        /// the relative pack-style Uri points at Images.xaml inside the Mapping assembly.
        /// </summary>
        ResourceDictionary dictionary = new ResourceDictionary
        {
            Source = new Uri("/Mapping;component/Resources/Images.xaml", UriKind.RelativeOrAbsolute)
        };

        /// <summary>
        /// Expects four bound values in this order: camera type, show-cameras flag, selected flag,
        /// online flag. Within each type, selected wins over online, which wins over offline; e.g.
        /// a Fixed camera that is both selected and offline gets fixed-active-lg. Any type other
        /// than Fixed or PTZ falls through to the immersive images.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The unboxing casts throw if an element is null or of another type, and indexing
                // throws if fewer than four values arrive; the catch below turns all of these into
                // a null result.
                CameraType camType = (CameraType)values[0];
                bool isToShowCams = (bool)values[1];
                bool isCameraSelected = (bool)values[2];
                bool isCameraOnline = (bool)values[3];

                if(camType == CameraType.Fixed)
                {
                    if(isCameraSelected)
                        return dictionary["fixed-active-lg"] as DrawingImage;
                    else if(isCameraOnline)
                        return dictionary["fixed-online-lg"] as DrawingImage;
                    else
                        return dictionary["fixed-offline-lg"] as DrawingImage;
                }
                else if(camType == CameraType.PTZ)
                {
                    if (isCameraSelected)
                        return dictionary["ptz-active-lg"] as DrawingImage;
                    else if (isCameraOnline)
                        return dictionary["ptz-online-lg"] as DrawingImage;
                    else
                        return dictionary["ptz-offline-lg"] as DrawingImage;

                }
                else
                {
                    if (isCameraSelected)
                        return dictionary["ImmersiveActiveCamera"] as DrawingImage;
                    else if (isCameraOnline)
                        return dictionary["ImmersiveOnlineCamera"] as DrawingImage;
                    else
                        return dictionary["ImmersiveOfflineCamera"] as DrawingImage;
                }
            }
            catch (Exception ex)
            {
                // Logging and returning null leaves the image empty instead of letting the
                // exception escape into the binding.
                Util.Logger.Log("Error Converting Drawing to Image", ex);
                return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    #endregion

    /// <summary>
    /// Converts null or empty values to a Visibility setting and all others to Visible.
    /// Optionally can invert the check and/or optionally accepts a parameter in the Convert function
    /// to set the Visibility returned for null (Collapsed by default)
    /// </summary>
    public class IsNullToVisibilityConverter : IValueConverter
    {
        private bool _inverted;

        /// <summary>
        /// Whether the null check is inverted.
        /// </summary>
        public bool Inverted
        {
            get
            {
                return _inverted;
            }
            set
            {
                _inverted = value;
            }
        }

        /// <summary>
        /// An empty string counts as null, just like a null reference; e.g. "" gives Collapsed and
        /// "abc" gives Visible. With Inverted set, the test flips, so "abc" gives the null outcome
        /// and "" gives Visible. Only a parameter that is really a Visibility replaces Collapsed. A
        /// plain string such as "Hidden" written in XAML stays a string and is ignored.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isNull = value == null || value is string && (string.IsNullOrEmpty((string)value));// note that I don't trim

            if (this.Inverted)
            {
                isNull = !isNull;
            }

            Visibility outcomeIfNull = Visibility.Collapsed;
            if ((parameter is Visibility))
            {
                outcomeIfNull = (Visibility)parameter;
            }

            return isNull ? outcomeIfNull : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new InvalidOperationException("IsNullToVisibilityConverter can only be used OneWay.");
        }
    }

    /// <summary>
    /// To Convert the Status Model Class To Image
    /// </summary>
    public class DataSourceInfoStatusToIconConverter : IValueConverter 
    {
        /// <summary>
        /// Returns null for anything that is not a DataSourceInfoStatusModel. Unknown maps to the
        /// caution icon, StatusOff to not-ok and StatusOn to ok; a status outside these three keeps
        /// the blank DrawingImage created first.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DataSourceInfoStatusModel dataStatusModel = value as DataSourceInfoStatusModel;
            
            if ( dataStatusModel != null )
            {
                DrawingImage img = new DrawingImage( );
                // Unlike the other converters, the dictionary here is loaded from the component on
                // every call instead of being kept in a field.
                ResourceDictionary dictionary = System.Windows.Application.LoadComponent( new Uri( "/Mapping;component/Resources/Images.xaml", UriKind.RelativeOrAbsolute ) ) as ResourceDictionary;
                switch ( dataStatusModel.Status )
                {
                    case ToolTipCameraStatus.Unknown:
                        img = dictionary["status-caution-lg"] as DrawingImage;
                        break;
                    case ToolTipCameraStatus.StatusOff:
                        img = dictionary["status-not-ok-lg"] as DrawingImage;
                        break;
                    case ToolTipCameraStatus.StatusOn:
                        img = dictionary["status-ok-lg"] as DrawingImage;
                        break;
                }

                return img;
            }

            return null;
        }
        
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// This is used to set Visibility property for the Cameras 
    /// that supports MJPEG Protocol ( This protocol cannot be supported to play a live video feed )
    /// </summary>
    public class ReducedVideoQualityIconVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// A Visibility converter parameter sets what a negative result maps to, otherwise
        /// Collapsed. A value that is neither a DataInterfaceAPI nor a List of them counts as
        /// negative.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility fallbackIsVisible = Visibility.Collapsed;
            if (parameter is Visibility)
            {
                fallbackIsVisible = (Visibility)parameter;
            }
            
            bool result = false;
            if(value != null)
            {
                if (value is List<DataInterfaceAPI>) {
                    result = ConvertToIsVisible(value as List<DataInterfaceAPI>);
                } else if (value is DataInterfaceAPI) {
                    result = ConvertToIsVisible(value as DataInterfaceAPI);
                }
            }

            return result ? Visibility.Visible : fallbackIsVisible;
        }

        /// <summary>
        /// True only for the exact, case-sensitive protocol string mjpeg-pull; a null interface is
        /// negative.
        /// </summary>
        private bool ConvertToIsVisible(DataInterfaceAPI serDataInterface) {
            if (serDataInterface != null) {
                switch (serDataInterface.protocol) {
                    case ("mjpeg-pull"):
                        return true;
                    default:
                        return false;
                }
            } else {
                return false;
            }
        }

        /// <summary>
        /// The icon shows only when some interface is mjpeg-pull and none is rtsp/rtp. Example:
        /// [mjpeg-pull, rtsp/rtp] sets foundMJPEG, then meets rtsp/rtp and returns false.
        /// [mjpeg-pull, other] returns true, and an empty list returns false.
        /// </summary>
        private bool ConvertToIsVisible(List<DataInterfaceAPI> serDataInterfaces) {
            if (serDataInterfaces != null && serDataInterfaces.Count > 0) {
                bool foundRtspRtp = false;
                bool foundMJPEG = false;
                foreach (var serDataInterface in serDataInterfaces) {
                    if(serDataInterface.protocol == "rtsp/rtp") {
                        foundRtspRtp = true;
                        // Once rtsp/rtp is seen, the answer is false whatever follows, so the scan
                        // stops here.
                        break;
                    } else if(serDataInterface.protocol == "mjpeg-pull") {
                        foundMJPEG = true;
                    }
                }

                if (foundRtspRtp) {
                    return false;
                } else {
                    return foundMJPEG;
                }
            } else {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

    }
    #region PopUpIconConverter
    /// <summary>
    /// To select the icon to display on the PopUp
    /// </summary>
    public class PopupIconConverter : IValueConverter
    {
        ResourceDictionary myDictionary = new ResourceDictionary
        {
            Source = new Uri("/Mapping;component/Resources/Images.xaml", UriKind.RelativeOrAbsolute)
        };

        /// <summary>
        /// The value must be a boxed Dock; null or another type makes this cast throw, and nothing
        /// here catches it. Left, Right, Top and Bottom map to the matching caret. The default
        /// branch covers integers cast to Dock outside those four and gives the up caret.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            System.Windows.Controls.Dock arrowOrientation = (System.Windows.Controls.Dock)value;
            DrawingImage img = new DrawingImage();
            switch (arrowOrientation)
            {
                case System.Windows.Controls.Dock.Left:
                    img = myDictionary["CaretFillLeftImage"] as DrawingImage;
                    break;
                case Dock.Right:
                    img = myDictionary["CaretFillRightImage"] as DrawingImage;
                    break;
                case Dock.Top:
                    img = myDictionary["CaretFillUpImage"] as DrawingImage;
                    break;
                case Dock.Bottom:
                    img = myDictionary["CaretFillDownImage"] as DrawingImage;
                    break;
                default:
                    img = myDictionary["CaretFillUpImage"] as DrawingImage;
                    break;
            }
            return img;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    #endregion

    #region DockToImageSourceConverter
    /// <summary>
    /// To select the icon to display on the Popup
    /// </summary>
    public class DockToImageSourceConverter : IValueConverter
    {
        ResourceDictionary myDictionary = new ResourceDictionary
        {
            Source = new Uri("/Mapping;component/Resources/Images.xaml", UriKind.RelativeOrAbsolute)
        };

        /// <summary>
        /// Maps Dock to caret images exactly as PopupIconConverter does, with the same cast
        /// requirement and the same up-caret fallback.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            System.Windows.Controls.Dock arrowOrientation = (System.Windows.Controls.Dock)value;
            DrawingImage img = new DrawingImage();
            switch (arrowOrientation)
            {
                case System.Windows.Controls.Dock.Left:
                    img = myDictionary["CaretFillLeftImage"] as DrawingImage;
                    break;
                case Dock.Right:
                    img = myDictionary["CaretFillRightImage"] as DrawingImage;
                    break;
                case Dock.Top:
                    img = myDictionary["CaretFillUpImage"] as DrawingImage;
                    break;
                case Dock.Bottom:
                    img = myDictionary["CaretFillDownImage"] as DrawingImage;
                    break;
                default:
                    img = myDictionary["CaretFillUpImage"] as DrawingImage;
                    break;
            }
            return img;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    #endregion
}
