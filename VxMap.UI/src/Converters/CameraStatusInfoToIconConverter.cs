/*
 * Turns a ToolTipCameraStatus value into one of three status icons for one-way binding. The icons
 * are looked up by key in the application's resources the first time each is needed. Each
 * converter instance then caches them in its own fields. The loading-spinner state and any null or
 * unset input produce no image.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using VxMap.UI.Models;

namespace VxMap.UI.Converters
{
    public class CameraStatusInfoToIconConverter : IValueConverter
    {
        /// <summary>
        /// These caches stay null until their property is first read with an application present.
        /// After that they hold the found resource.
        /// </summary>
        private ImageSource _onIcon;
        private ImageSource _unknownIcon;
        private ImageSource _offIcon;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // DependencyProperty.UnsetValue arrives while a binding has no value yet. Any other
            // input is unboxed as ToolTipCameraStatus.
            if (value != null && value != DependencyProperty.UnsetValue)
            {
                var status = (ToolTipCameraStatus)value;
                switch (status)
                {
                    case ToolTipCameraStatus.Unknown:
                        return UnknownIcon;
                    case ToolTipCameraStatus.StatusOff:
                        return OffIcon;
                    case ToolTipCameraStatus.StatusOn:
                        return OnIcon;
                    case ToolTipCameraStatus.LoadingSpinner:
                        // A null icon here leaves room for the spinner to be shown instead.
                        return null;
                }
            }

            // This is reached for null, for unset input and for enum values outside the listed
            // cases.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting an icon back to a status is not supported, so bindings must be one-way.
            throw new NotImplementedException();
        }

        public ImageSource OnIcon
        {
            get
            {
                // Without a current application, for example in a designer, null is returned. The
                // lookup is tried again on the next read. FindResource throws if the key is not
                // found.
                if (_onIcon == null && Application.Current != null)
                {
                    _onIcon = (ImageSource)Application.Current.FindResource("OkStatusIcon");
                }

                return _onIcon;
            }
        }

        public ImageSource UnknownIcon
        {
            get
            {
                if (_unknownIcon == null && Application.Current != null)
                {
                    _unknownIcon = (ImageSource)Application.Current.FindResource("WarningStatusIcon");
                }

                return _unknownIcon;
            }
        }

        public ImageSource OffIcon
        {
            get
            {
                if (_offIcon == null && Application.Current != null)
                {
                    _offIcon = (ImageSource)Application.Current.FindResource("NotOKStatusIcon");
                }

                return _offIcon;
            }
        }
    }
}
