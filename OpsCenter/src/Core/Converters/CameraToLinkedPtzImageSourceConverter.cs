/*
 * Picks a linked-PTZ button image from a nullable bool saying whether linked PTZ is active and a
 * visual state given by the converter parameter. Six images, one per active/inactive and state
 * pair, start from application resources when the instance is constructed and are settable
 * properties, so a declaration can replace any of them.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Core.Converters
{
    public class CameraToLinkedPtzImageSourceConverter : IMultiValueConverter
    {
        private static ImageSource GetImage(string key)
        {
            // Each property initializer calls this, so Application.Current must exist when a
            // converter is created; a missing key makes FindResource throw, and a resource that is
            // not an image becomes null.
            return Application.Current.FindResource(key) as ImageSource;
        }

        /// <summary>
        /// Within each group the hover and pressed images use the same resource key, so those two
        /// states look alike unless a property is replaced.
        /// </summary>
        public ImageSource LinkedPtzActiveNormalImage { get; set; } = GetImage("DevicePtzLink20x18ActiveAImage");
        public ImageSource LinkedPtzActiveHoverImage   { get; set; } = GetImage("DevicePtzLink20x18ActiveC1Image");
        public ImageSource LinkedPtzActivePressedImage { get; set; } = GetImage("DevicePtzLink20x18ActiveC1Image");
        public ImageSource LinkedPtzInactiveNormalImage { get; set; } = GetImage("DevicePtzLink20x18C1Image");
        public ImageSource LinkedPtzInactiveHoverImage { get; set; } = GetImage("DevicePtzLink20x18AImage");
        public ImageSource LinkedPtzInactivePressedImage { get; set; } = GetImage("DevicePtzLink20x18AImage");

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // If this yields null, no image is chosen and the method ends with DoNothing.
            var cameraPtzIsActive = values.ExtractValue<bool?>( 0, null );

            ImageState state;
            if (parameter is ImageState)
            {
                state = (ImageState) parameter;
            }
            else if (parameter is string)
            {
                // A string parameter must match an ImageState member name exactly; Enum.Parse
                // throws otherwise.
                state = (ImageState)Enum.Parse(typeof(ImageState), (string) parameter);
            }
            else
            {
                // A null parameter or one of any other type leaves the target unchanged.
                return Binding.DoNothing;
            }

            if (cameraPtzIsActive != null)
            {
                if (cameraPtzIsActive == true)
                {
                    switch (state)
                    {
                        case ImageState.Hover:
                            return LinkedPtzActiveHoverImage;
                        case ImageState.Pressed:
                            return LinkedPtzActivePressedImage;
                        // Any state other than Hover or Pressed gets the normal image.
                        default:
                            return LinkedPtzActiveNormalImage;
                    }
                }
                else
                {
                    switch (state)
                    {
                        case ImageState.Hover:
                            return LinkedPtzInactiveHoverImage;
                        case ImageState.Pressed:
                            return LinkedPtzInactivePressedImage;
                        default:
                            return LinkedPtzInactiveNormalImage;
                    }
                }
            }

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
