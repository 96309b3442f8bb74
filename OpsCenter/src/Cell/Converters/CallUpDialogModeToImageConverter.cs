/*
 * Picks the icon for a call-up dialog tab. The bound value is the current mode, and the converter
 * parameter is the tab the image belongs to. The matching tab gets its B3 image and every other
 * tab its B1 image, both read as DrawingImage from application resources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Cell.Converters
{
    public class CallUpDialogModeToImageConverter : IValueConverter
    {
        /// <summary>
        /// Both tables need a key for every CallUpDialogMode passed as a parameter, or the
        /// dictionary lookup throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<CallUpDialogMode, string> _normalImages = new Dictionary<CallUpDialogMode, string>()
        {
            { CallUpDialogMode.CameraCallUp, "DeviceFixed28x14B1Image" },
            { CallUpDialogMode.JumpToTime, "AlertTime24x24B1Image" },
            { CallUpDialogMode.TriggerPreset, "Crosshairs28x28B1Image" },
        };

        private static readonly Dictionary<CallUpDialogMode, string> _activeImages = new Dictionary<CallUpDialogMode, string>()
        {
            { CallUpDialogMode.CameraCallUp, "DeviceFixed28x14B3Image" },
            { CallUpDialogMode.JumpToTime, "AlertTime24x24B3Image" },
            { CallUpDialogMode.TriggerPreset, "Crosshairs28x28B3Image" },
        };

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // In the designer the bound value may be missing, so the normal image for the
            // parameter is returned without checking the value.
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                return (DrawingImage)Application.Current.Resources[_normalImages[(CallUpDialogMode)parameter]];
            }

            if (!(value is CallUpDialogMode currentTab))
            {
                throw new ArgumentException("Supply a CallUpDialogMode value.");
            }

            if (!(parameter is CallUpDialogMode tab))
            {
                throw new ArgumentException("Supply a CallUpDialogMode parameter.");
            }

            // Example: value JumpToTime with parameter JumpToTime gives AlertTime24x24B3Image,
            // while parameter TriggerPreset gives Crosshairs28x28B1Image.
            var key = (currentTab == tab) ? _activeImages[tab] : _normalImages[tab];
            return (DrawingImage)Application.Current.Resources[key];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
